/*
 * Returns the encryption settings of the first service cluster the repository gives back.
 */
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Resource
{
    internal class ServiceClusterResource : IServiceClusterResource
    {
        private readonly IModelRepository<ServiceCluster> _serviceClusterRepository;

        public ServiceClusterResource(IModelRepository<ServiceCluster> serviceClusterRepository)
        {
            _serviceClusterRepository = serviceClusterRepository;
        }

        public ServiceClusterSettingsEncryption GetEncryption()
        {
            var serviceCluster = _serviceClusterRepository.GetAll().FirstOrDefault();

            // When no cluster can be read, the caller gets the forbidden SecurityException rather
            // than a not-found error.
            if (serviceCluster == null)
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            // The null-conditional chain returns null if any level from Settings down to
            // ServiceClusterSettings is missing, so a null result is valid and not an error.
            return serviceCluster.Settings?.SharedPersistenceProperties?.ServiceClusterSettings?.Encryption;
        }
    }
}
