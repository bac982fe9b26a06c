namespace Repository.Core.Resource
{
    /// <summary>
    /// Reports this repository service's state on the status interface
    /// ("/status/servicestate"), where a central node polls its rim nodes.
    /// </summary>
    internal class ServiceStateResource : IServiceStateResource
    {
        private readonly ICoreServiceState _coreServiceState;

        public ServiceStateResource(ICoreServiceState coreServiceState)
        {
            _coreServiceState = coreServiceState;
        }

        public RepositoryServiceState GetServiceState()
        {
            return _coreServiceState.ServiceState;
        }
    }
}
