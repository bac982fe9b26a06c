/*
 * Exposes the data-collection settings and the acceptance of beta terms to the caller. GetSettings
 * reads every service cluster with privileges elevated and turns them into one settings object.
 * AddTermsAcceptance checks that a non-anonymous user submitted the expected product and addendum
 * levels, then passes the current user on to IDataCollectionSupport. GetTermsAcceptance passes
 * straight through to that support object.
 */
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Exceptions;
using Repository.Core.DataCollection;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Communication.REST.Server;
using static Garvovex.Sense.Common.Communication.REST.Server.CallContextExtensions;

namespace Repository.Core.Resource
{
    public class DataCollectionResource : IDataCollectionResource
    {
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;
        private readonly IModelRepository<ServiceCluster> _serviceClusterRepository;
        private readonly IDataCollectionSupport _dataCollectionSupport;


        public DataCollectionResource(IModelRepository<ServiceCluster> serviceClusterRepository, IDataCollectionSupport dataCollectionSupport, IPrivileges privileges, IUserContext userContext)
        {
            _serviceClusterRepository = serviceClusterRepository;
            _dataCollectionSupport = dataCollectionSupport;
            _privileges = privileges;
            _userContext = userContext;
        }

        public DataCollectionSettings GetSettings()
        {
            // Elevation lasts for the whole using block, so both cluster reads run with raised
            // privileges, whatever rights the caller has.
            using (_privileges.ElevatePrivileges())
            {
                var serviceCluster = _serviceClusterRepository.GetAll().FirstOrDefault();

                // OptIn is true if any cluster has DataCollection set, but the ID comes only from
                // the first cluster. For example, with two clusters where only the second has
                // opted in, the result is OptIn true with the first cluster's ID.
                var settings = new DataCollectionSettings()
                {
                    OptIn = _serviceClusterRepository.GetAll().Any(cluster => cluster.Settings.DataCollection),
                    ServiceClusterId = serviceCluster.ID
                };
                return settings;
            }
        }

        public TermsAcceptance AddTermsAcceptance(TermsAcceptance item, bool appendPrivileges = false)
        {
            if (_userContext.IsAnonymousUser())
            {
                throw new Garvovex.Sense.Common.Exceptions.SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            // A null item, or any other product or addendum level, counts as the terms not being
            // accepted.
            if (item is null || item.ProductLevel != LicenseProductLevel.Professional || item.AddendumLevel != LicenseAddendumLevel.BetaAddendumPro)
            {
                throw new ValidationFailedException(() => QRS.repository_core_terms_and_conditions_must_be_accepted);
            }

            // The submitted item is only validated here and is not passed on. The acceptance is
            // recorded from the current user and the appendPrivileges flag.
            return _dataCollectionSupport.AddUpdateTermsAcceptance(_userContext.CurrentUser(), appendPrivileges);
        }

        public TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false)
        {
            return _dataCollectionSupport.GetTermsAcceptance(appendPrivileges);
        }
    }
}
