/*
 * Background work that, when run, resolves a service status worker from a work scope, has it
 * report that the repository service has started, and then marks itself complete.
 */
using Garvovex.Sense.Common.Ioc;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class RepositoryServiceStartedReporter : BackgroundWorkBase
    {
        private readonly IWorkScope _workScope;

        public RepositoryServiceStartedReporter(IWorkScope workScope) : 
            base("Repository Service Started Reporter")
        {
            _workScope = workScope;
        }

        protected internal override void PerformExecution()
        {
            _workScope.Work<IServiceStatusWorker>(worker =>
            {
                worker.SendRepositoryStarted();
            });

            IsComplete = true;
        }
    }
}
