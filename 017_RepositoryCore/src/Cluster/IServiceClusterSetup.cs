/*
 * Initializes service cluster setup and adds non-root paths to a cluster.
 */
using Repository.Domain.Model;

namespace Repository.Core.Cluster
{
    public interface IServiceClusterSetup
    {
        void Initialize();
        ServiceCluster AddNonRootPaths(ServiceCluster serviceCluster);
    }
}
