/*
 * Serves the DataMarket license endpoints: reading, installing and updating the license, and
 * reading or recording acceptance of its terms. License operations go to the shared license
 * support with the DataMarket product level fixed. Terms acceptance is kept in its own repository,
 * filtered to that level. The bundle call ties the two together, installing an optional license
 * and recording acceptance inside one transaction call, and it refuses any bundle that lacks an
 * acceptance.
 */
using System;
using System.Linq.Expressions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using TermsAcceptance = Repository.Domain.Model.TermsAcceptance;
using License = Repository.Domain.Model.License;
using Repository.Localization;
using LicenseContainer = Repository.Core.Licensing.ILicenseContainer;

namespace Repository.Core.Resource
{
    internal class DataMarketLicenseResource : IDataMarketLicenseResource
    {
        private readonly ILicenseResourceSupport _licenseResourceSupport;
        private readonly IModelRepository<TermsAcceptance> _termsAcceptanceRepository;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IUserContext _userContext;

        public DataMarketLicenseResource(ILicenseResourceSupport licenseResourceSupport, 
            IModelRepository<TermsAcceptance> termsAcceptanceRepository,
            ITransactionUtility transactionUtility,
            IUserContext userContext)
        {
            _licenseResourceSupport = licenseResourceSupport;
            _termsAcceptanceRepository = termsAcceptanceRepository;
            _transactionUtility = transactionUtility;
            _userContext = userContext;
        }

        public License Get(bool appendPrivileges = false)
        {
            return _licenseResourceSupport.Get(LicenseProductLevel.DATAMARKET, appendPrivileges);
        }

        /// <summary>
        /// Returns the acceptance stored for the DataMarket product level, or the repository's
        /// default when none matches.
        /// </summary>
        public TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false)
        {
            return _termsAcceptanceRepository.GetOrDefault(
                     addendumFilter => addendumFilter.ProductLevel == LicenseProductLevel.DATAMARKET, appendPrivileges);
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.SystemLicense, UseCase = UseCase.InstallSigned, Service = GarvovexService.Repository)]
        public License Add(License item, string control, bool appendPrivileges = false)
        {
            return _licenseResourceSupport.Add(item, control, LicenseProductLevel.DATAMARKET, appendPrivileges);
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.SystemLicense, UseCase = UseCase.InstallSigned, Service = GarvovexService.Repository)]
        public DataMarketLicenseBundle AddBundle(DataMarketLicenseBundle item, string control = null, bool appendPrivileges = false)
        {
            // Acceptance is required even when the bundle carries no license, and the check runs
            // before the transaction starts.
            if (item.TermsAcceptance == null)
            {
                throw new ValidationFailedException(() => QRS.repository_core_terms_and_conditions_must_be_accepted);
            }

            var result = new DataMarketLicenseBundle();
            _transactionUtility.RunInTransaction(() =>
            {
                if (item.License != null)
                {
                    // The license install reuses Add, so it goes through the same support call as
                    // the single-license endpoint.
                    result.License = Add(item.License, control, appendPrivileges);
                }

                var acceptance = item.TermsAcceptance;
                // The incoming acceptance is identified by the repository and then has its product
                // level, addendum level and user overwritten, so whatever the client sent in those
                // fields is not kept.
                _termsAcceptanceRepository.Identify(acceptance);
                acceptance.ProductLevel = LicenseProductLevel.DATAMARKET;
                acceptance.AddendumLevel = LicenseAddendumLevel.None;
                acceptance.User = _userContext.CurrentUser();
                result.TermsAcceptance = _termsAcceptanceRepository.Add(acceptance, appendPrivileges);
            });
            // The display fields are filled after the transaction returns, from the stored
            // acceptance, with the same mapping the connector settings use.
            result.TermsAcceptance.UserName = result.TermsAcceptance.User?.UserId;
            result.TermsAcceptance.AcceptTime = result.TermsAcceptance.ModifiedDate; // same as creation date due to uniqueness of tc entity.

            return result;
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.SystemLicense, UseCase = UseCase.UpdateLicense, Service = GarvovexService.Repository)]
        public License Update(License item, Guid id, string control, bool appendPrivileges = false)
        {
            return _licenseResourceSupport.Update(id, item, control, LicenseProductLevel.DATAMARKET, appendPrivileges);
        }
    }
}
