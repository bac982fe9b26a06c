/*
 * Assembles the DataMarket connector settings: the stored terms acceptance, a customer identifier
 * and the package names the current user is licensed for. The data comes from two licenses in
 * turn. A DataMarket license supplies the customer value and its in-date packages. A foundation
 * license with QDM Essentials then overrides the customer with its serial and adds its own
 * packages plus an essentials marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Lef;
using Repository.Core.Licensing;
using Repository.Core.Licensing.Extensions;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using LicenseContainer = Repository.Core.Licensing.ILicenseContainer;

namespace Repository.Core.Resource
{
    internal class DataMarketConnectorResource : IDataMarketConnectorResource
    {
        private readonly ILicenseVault _licenseVault;
        private readonly IModelRepository<TermsAcceptance> _termsAcceptanceRepository;
        private readonly ILefParser _lefParser;
        private readonly IUserContext _userContext;

        private readonly string ESSENTIALS_PACKAGE = "ESSENTIALS";

        public DataMarketConnectorResource(
            ILicenseVault licenseVault,
            IModelRepository<TermsAcceptance> termsAcceptanceRepository,
            ILefParser lefParser,
            IUserContext userContext)
        {
            _licenseVault = licenseVault;
            _termsAcceptanceRepository = termsAcceptanceRepository;
            _lefParser = lefParser;
            _userContext = userContext;
        }

        public DataMarketConnectorSettings Get()
        {
            DataMarketConnectorSettings settings = new DataMarketConnectorSettings();

            settings.TermsAcceptance = _termsAcceptanceRepository.GetOrDefault(
                addendumFilter => addendumFilter.ProductLevel == LicenseProductLevel.DATAMARKET, false);
            if (settings.TermsAcceptance != null)
            {
                // The user name shown to callers is the linked user's id, and stays null when no
                // user is linked.
                settings.TermsAcceptance.UserName = settings.TermsAcceptance.User?.UserId;
                settings.TermsAcceptance.AcceptTime = settings.TermsAcceptance.ModifiedDate; // same as creation date due to uniqueness of tc entity.
            }

            LicenseContainer dataMarketLicense = _licenseVault.GetCurrentLicense(LicenseProductLevel.DATAMARKET, _userContext);
            // Features are read from the parser only after this parse succeeds; a missing license
            // or a failed parse leaves the customer and packages unset by this step.
            if (dataMarketLicense != null && _lefParser.ParseLef(dataMarketLicense.LicenseEntity.Lef))
            {
                LefFeature feature = _lefParser.GetFeature(LefAttribute.Customer);
                settings.CustomerID = feature?.Value;
                // Packages whose feature is outside its date at the current local time are
                // dropped.
                settings.Packages = _lefParser.GetFeatures(LefAttribute.DataMarketPackage)
                    .Where(p => !p.FeatureIsOutsideDate(DateTime.Now))
                    .Select(f => f.Value)
                    .ToArray();
            }

            // The users current DataMarket license based on their QDM Essentials license
            var foundationLincense = _licenseVault.GetCurrentLicense(LicenseProductLevel.FOUNDATION, _userContext);
            if (foundationLincense != null && foundationLincense.HasQdmEssentials)
            {
                // The foundation serial replaces any customer value taken from the DataMarket
                // license.
                settings.CustomerID = foundationLincense.LicenseEntity.Serial;

                // The merge keeps the earlier packages, appends the foundation ones and the
                // essentials marker, and removes duplicates: DataMarket packages A and B with
                // foundation packages B and C give A, B, C, ESSENTIALS.
                List<string> bundle = new List<string>(settings.Packages);
                bundle.AddRange(foundationLincense.DataMarketPackageValues);
                bundle.Add(ESSENTIALS_PACKAGE);
                settings.Packages = bundle.Distinct().ToArray();
            }
            return settings;
        }
    }
}
