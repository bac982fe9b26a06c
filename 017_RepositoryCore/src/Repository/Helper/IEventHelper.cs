/*
 * Returns an ITask for a given IEvent.
 */
using Repository.Domain.Model;

namespace Repository.Core.Repository.Helper
{
    public interface IEventHelper
    {
        ITask GetTask(IEvent ev);
    }
}
