/*
 * Gets license data from the license service client and converts it into a license vault item.
 * Fetch reads the current license, while AddOrUpdate first validates the entity and then sends its
 * key. Both then request the overview and hand the two responses to the definition parser. A
 * BadRequest on the definition call becomes an invalid-key license exception, and any other
 * non-license exception is logged with the raw responses and wrapped as an internal server error.
 */
using System;
using System.Linq;
using System.Net;
using Repository.Core.Exceptions;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Repository.Core.Validation;
using Repository.Domain.Model.Extensions;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Localization;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseServerFacade : ILicenseServerFacade
    {
        /// <summary>
        /// Schema path of License.Key, computed once; broken rules on this path are dropped during
        /// validation.
        /// </summary>
        private static readonly string _licenseKeySchemaPath = AbstractSchemaPathObject.GetSchemaPath(typeof(License), nameof(License.Key));

        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly ILicenseDefinitionParser _licenseDefinitionParser;
        private readonly IQSLog _systemLog;

        public LicenseServerFacade(ILicenseServiceClient licenseServiceClient, ILicenseDefinitionParser licenseDefinitionParser, IQSLogManager logManager)
        {
            _licenseServiceClient = licenseServiceClient;
            _licenseDefinitionParser = licenseDefinitionParser;
            _systemLog = logManager.GetLogger(Facility.SystemLog, GetType());
        }

        /// <summary>
        /// The key argument is ignored and GetLicense is called without it.
        /// </summary>
        public ILicenseVaultItem Fetch(License license) =>
            RequestAndParse(license, _ => _licenseServiceClient.GetLicense());

        public ILicenseVaultItem AddOrUpdate(License license)
        {
            ValidatePersistence(license);

            return RequestAndParse(license, key => _licenseServiceClient.SetLicense(key));
        }

        private ILicenseVaultItem RequestAndParse(License license, Func<string, LicenseClientResponse<LicenseDefinition>> licenseDefinitionApiCallFunc)
        {
            ILicenseVaultItem licenseVaultItem;
            LicenseClientResponse<LicenseDefinition> licenseDefinitionResponse = null;
            LicenseClientResponse<LicenseOverview> licenseOverviewResponse = null;
            try
            {
                // The overview is requested only after the definition call succeeds, so after a
                // definition error the logged overview response is empty.
                licenseDefinitionResponse = licenseDefinitionApiCallFunc(license.Key);
                if (licenseDefinitionResponse.Error != null)
                {
                    if ((licenseDefinitionResponse.Error as LicenseClientException)?.ResponseStatusCode == HttpStatusCode.BadRequest)
                    {
                        throw new LicenseException(new LocalizedResource(() => QRS.repository_core_licensing_licenseserverfacade_invalid_license_key, license.Key));
                    }

                    // Rethrows the stored error object; a LicenseException passes the filter below
                    // unchanged, and anything else is wrapped there.
                    throw licenseDefinitionResponse.Error;
                }

                licenseOverviewResponse = _licenseServiceClient.GetOverview();
                if (licenseOverviewResponse.Error != null)
                {
                    throw licenseOverviewResponse.Error;
                }

                _systemLog.Debug($"Parsing responses from License service: LicenseDefinition: {licenseDefinitionResponse.ResponseString}, LicenseOverview: {licenseOverviewResponse.ResponseString}".AsInvariant());
                licenseVaultItem = _licenseDefinitionParser.Parse(license, licenseDefinitionResponse.Response, licenseOverviewResponse.Response);
            }
            catch (Exception error) when (error.IsNot<LicenseException>())
            {
                _systemLog.Error($"There was an error when getting license information from the license service. LicenseDefinition: {licenseDefinitionResponse?.ResponseString}, LicenseOverview: {licenseOverviewResponse?.ResponseString}".AsInvariant(), error);
                throw BackendException.InternalServerError(() => "There was an error when getting license information from the license service", error);
            }

            return licenseVaultItem;
        }

        private static void ValidatePersistence(License licenseEntity)
        {
            licenseEntity.Validate(new LicenseValidator(), ValidatorPersistenceOperation.AddOrUpdate, out var brokenRules);

            // Rules on the license key path are filtered out only when the validator yields a
            // non-array sequence; an array result is used unchanged.
            var brokenRuleArray = brokenRules as IBrokenRule[] ?? brokenRules.Where(b => b.SchemaPath != _licenseKeySchemaPath).ToArray();

            if (brokenRuleArray.Any())
            {
                throw new ValidationFailedException(brokenRuleArray);
            }
        }
    }
}
