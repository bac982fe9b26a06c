/*
 * Background work that, on each run, resolves a service status worker and has it fetch service
 * status, passing whether the local node is central, then marks the run complete.
 */
using Garvovex.Sense.Common.Ioc;
using Repository.Core.BackgroundWork;

namespace Repository.Core.Status
{
    public class ServiceStatusPoller : BackgroundWorkBase
    {
        private readonly IWorkScope _workScope;
        private readonly ISystemInformation _systemInformation;

        public ServiceStatusPoller(IWorkScope workScope, 
                                   ISystemInformation systemInformation) : 
            base("Service Status Poller")
        {
            _workScope         = workScope;
            _systemInformation = systemInformation;
        }

        protected internal override void PerformExecution()
        {
            _workScope.Work<IServiceStatusWorker>(worker =>
            {
                // IsCentral is read on every run, so a change in the node's central role applies
                // from the next poll.
                worker.GetServiceStatus(_systemInformation.LocalNode.IsCentral);
            });

            IsComplete = true;
        }
    }
}
