/*
 * `RestoreHostname` resolves an `IInnerDatabaseRestore` inside the work scope and calls its
 * `Restore` method.
 */
using Garvovex.Sense.Common.Ioc;

namespace Repository.Core.Database
{
    public class DatabaseRestore : IDatabaseRestore
    {
        private readonly IWorkScope _workscope;

        public DatabaseRestore(IWorkScope workscope)
        {
            _workscope = workscope;
        }

        public void RestoreHostname()
        {
            _workscope.Work<IInnerDatabaseRestore>(r => r.Restore());
        }
    }
}
