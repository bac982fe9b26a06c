/*
 * Holds the repository service state in a settable property that starts at Init on construction.
 */
using Repository.Domain.Model;

namespace Repository.Core.Repository
{
	internal class CoreServiceState : ICoreServiceState, IMutableCoreServiceState
	{
		public RepositoryServiceState ServiceState { get; set; }

		public CoreServiceState()
		{
			ServiceState = RepositoryServiceState.Init;
		}
	}
}
