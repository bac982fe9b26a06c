/*
 * Extends service-cluster settings validation so that data collection can be switched on only
 * after its terms have been accepted. After the base rules, the method reads the data-collection
 * flag through the entity's ServiceCluster.Settings. If the flag is on, it raises privileges and
 * asks the data-collection support for the stored terms acceptance, and a null answer produces one
 * rule.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Repository;
using Repository.Core.Security;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Core.DataCollection;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class ServiceClusterSettingsValidatorExtended : ServiceClusterSettingsValidator
    {
        /// <summary>
        /// Used to run the terms lookup with raised privileges.
        /// </summary>
        private readonly IPrivileges _privileges;
        /// <summary>
        /// Supplies the stored terms acceptance record.
        /// </summary>
        private readonly IDataCollectionSupport _dataCollectionSupport;

        public ServiceClusterSettingsValidatorExtended(
            IEntityValidator<ServiceClusterSettingsDbCredentials> validatorDatabaseCredentials,
            IEntityValidator<ServiceClusterSettingsSharedPersistenceProperties> validatorSharedPersistenceProperties,
            IEntityValidator<ServiceClusterSettingsEncryption> validatorEncryption,
            IPrivileges privileges,
            IDataCollectionSupport dataCollectionSupport)
            : base(validatorDatabaseCredentials, validatorSharedPersistenceProperties, validatorEncryption)
        {
            this._privileges = privileges;
            this._dataCollectionSupport = dataCollectionSupport;
        }
        
        protected override IEnumerable<IBrokenRule> ValidatePersistence(ServiceClusterSettings entity, ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Turning on data collection requires that the data collection terms have been accepted.
            if (entity.ServiceCluster?.Settings != null && entity.ServiceCluster.Settings.DataCollection)
            {
                // The elevation lasts for the using block; because the method is an iterator, the
                // scope is disposed when enumeration moves past the block or when the enumerator
                // is disposed.
                using (this._privileges.ElevatePrivileges())
                {
                    // A null result is read as no acceptance; any record returned lets the save
                    // through.
                    if (this._dataCollectionSupport.GetTermsAcceptance(false) == null)
                    {
                        yield return
                            new BrokenRule(entity,
                                new LocalizedResource(
                                    () =>
                                        QRS.repository_core_validation_serviceclusterextended_no_data_collection_terms_acceptance));
                    }
                }
            }
        }
    }
}
