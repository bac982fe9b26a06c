/*
 * Turns a license definition and a license overview from the license service into a license vault
 * item, and fills fields on the supplied license entity along the way. Parse first checks both
 * inputs and that their license numbers agree. It then derives the product, expiry, blacklist and
 * feature flags, builds a readable key-details text, and copies allotment counts onto the item.
 * Validity strings are checked against the current UTC time through the injected interval parser
 * and clock, and a failed check raises a license exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Domain.Model.Extensions;
using Repository.Localization;
using System.Text;
using System.Globalization;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseDefinitionParser : ILicenseDefinitionParser
    {
        private const string FEATURE_EDITION = "edition";
        private const string FEATURE_CLOUD_SERVICE = "cloud_service";
        private const string FEATURE_SUBSCRIPTION = "subscription";
        private const string FEATURE_ELASTIC = "elastic";
        private const string FEATURE_PRODUCT = "product";
        private const string FEATURE_QSM_BLACKBERRY_DYNAMICS = "qsm_blackberry_dynamics";
        private const string FEATURE_QDM_ESSENTIALS = "qdm_essentials";
        private const string PRODUCT_VALUE_QSE = "qse";
        private const string VALUE_TEST = "test";
        private const string VALUE_TRUE = "true";
        private const string VALUE_YES = "yes";

        private readonly ITimeIntervalParser _timeIntervalParser;
        private readonly IDateTimeProvider _dateTimeProvider;

        public LicenseDefinitionParser(ITimeIntervalParser timeIntervalParser, IDateTimeProvider dateTimeProvider)
        {
            _timeIntervalParser = timeIntervalParser;
            _dateTimeProvider = dateTimeProvider;
        }

        public ILicenseVaultItem Parse(License licenseEntity, LicenseDefinition licenseDefinition, LicenseOverview licenseOverview)
        {
            if (licenseDefinition == null)
                throw new ArgumentNullException(nameof(licenseDefinition));

            if (licenseOverview == null)
                throw new ArgumentNullException(nameof(licenseOverview));

            // A blank number is rejected before the comparison, so two blank numbers cannot count
            // as a match.
            if (String.IsNullOrWhiteSpace(licenseDefinition.LicenseNumber))
            {
                throw new LicenseException(() => "The license number is not set");
            }

            if (!String.Equals(licenseDefinition.LicenseNumber, licenseOverview.LicenseNumber, StringComparison.OrdinalIgnoreCase))
            {
                throw new LicenseException(() => $"LicenseDefinition and LicenseOverview license numbers do not match. {licenseDefinition.LicenseNumber} and {licenseOverview.LicenseNumber}".AsInvariant());
            }

            // From here the caller's entity is changed in place; the later product-level check can
            // still throw after these assignments.
            licenseEntity.Lef = string.Empty;
            licenseEntity.KeyDetails = CreateLefForSignedKey(licenseDefinition);
            licenseEntity.Serial = licenseDefinition.LicenseNumber;
            licenseEntity.Key = licenseOverview.LicenseKey;
            licenseEntity.Check = string.Empty;

            // A missing edition feature, or a value Enum.TryParse cannot match to ProductEnum
            // ignoring case, falls back to Professional.
            if (!licenseDefinition.TryGetFeatureValue(FEATURE_EDITION, out var edition) ||
                !Enum.TryParse(edition, true, out ProductEnum productEnum))
            {
                productEnum = ProductEnum.Professional;
            }
            licenseEntity.Product = productEnum;

            licenseEntity.NumberOfCores = -1;
            // A null or empty license interval counts as valid, so the license is expired only
            // when an interval is given and the current UTC time lies outside it; the TIMELIMIT
            // reason is set only in that case.
            licenseEntity.IsExpired = !IsValidTimeInterval(licenseDefinition.Valid);
            licenseEntity.ExpiredReason = licenseEntity.IsExpired ? "TIMELIMIT" : string.Empty;
            // Blacklisting in either the definition or the overview is enough.
            licenseEntity.IsBlacklisted = licenseDefinition.BlackListed || licenseOverview.BlackListed;
            // Each feature flag needs the feature to be present, its value to match where one is
            // checked, and its own interval (empty meaning unlimited) to cover now; subscription
            // checks only presence and interval.
            licenseEntity.IsSubscription = licenseDefinition.TryGetFeature(FEATURE_SUBSCRIPTION, out var subscriptionFeature) && IsValidTimeInterval(subscriptionFeature.Valid);
            licenseEntity.IsCloudServices = licenseDefinition.TryGetFeature(FEATURE_CLOUD_SERVICE, out var cloudServiceFeature) && ValueIsTrue(cloudServiceFeature.Value) && IsValidTimeInterval(cloudServiceFeature.Valid);
            licenseEntity.IsElastic = licenseDefinition.TryGetFeature(FEATURE_ELASTIC, out var elasticFeature) && ValueIsTrue(elasticFeature.Value) && IsValidTimeInterval(elasticFeature.Valid);

            var licenseVaultItem = new LicenseVaultItem
            {
                LicenseEntity = licenseEntity
            };

            // Only a product feature of "qse" (case ignored) is accepted; anything else, including
            // no product feature at all, aborts with a localized license exception.
            if (licenseDefinition.TryGetFeature(FEATURE_PRODUCT, out var productLevelFeature) && string.Equals(PRODUCT_VALUE_QSE, productLevelFeature.Value, StringComparison.OrdinalIgnoreCase))
            {
                licenseVaultItem.ProductLevels = new ReadOnlyCollection<LicenseProductLevel>(new[] { LicenseProductLevel.GarvovexSenseEnterprise });
            }
            else
            {
                throw new LicenseException(() => QRS.repository_core_licensedefinitionparser_invalid_product_level);
            }

            licenseVaultItem.IsTestLicense = IsTestLicense(licenseDefinition);
            // This feature is enabled by "yes", while the other feature flags need "true".
            licenseVaultItem.HasQsmBlackBerryDynamics = licenseDefinition.TryGetFeature(FEATURE_QSM_BLACKBERRY_DYNAMICS, out var qsmBlackBerryDynamicsFeature) && ValueIsYes(qsmBlackBerryDynamicsFeature.Value) && IsValidTimeInterval(qsmBlackBerryDynamicsFeature.Valid);
            licenseVaultItem.HasQdmEssentials = licenseDefinition.TryGetFeature(FEATURE_QDM_ESSENTIALS, out var qdmEssentialsFeature) && ValueIsTrue(qdmEssentialsFeature.Value) && IsValidTimeInterval(qdmEssentialsFeature.Valid);
            licenseVaultItem.DataMarketPackageValues = new string[0];
            licenseVaultItem.IsQlsLicense = false;
            // IsInvalid is not set in this method, so whatever value is already on the entity
            // takes part here.
            licenseVaultItem.IsAvailable = !(licenseEntity.IsInvalid || licenseEntity.IsExpired || licenseEntity.IsBlacklisted);
            licenseVaultItem.NumberOfApps = -1;
            licenseVaultItem.TotalTokens = 0;
            licenseVaultItem.HasTokens = false;

            // Seat counts come from the overview, taking the first professional allotment whose
            // usage class is assigned; without one, units and overage are zero and HasProfessional
            // is false.
            var professionalAllotment = licenseOverview.GetAllotments("professional").FirstOrDefault(allotment => allotment.UsageClassIsAssigned());
            licenseVaultItem.Professional = professionalAllotment?.Units ?? 0;
            licenseVaultItem.ProfessionalOverage = professionalAllotment?.Overage ?? 0;
            licenseVaultItem.HasProfessional = licenseVaultItem.Professional > 0;

            var analyzerAllotment = licenseOverview.GetAllotments("analyzer").FirstOrDefault(allotment => allotment.UsageClassIsAssigned());
            licenseVaultItem.Analyzer = analyzerAllotment?.Units ?? 0;
            licenseVaultItem.AnalyzerOverage = analyzerAllotment?.Overage ?? 0;
            licenseVaultItem.HasAnalyzer = licenseVaultItem.Analyzer > 0;

            var analyzerTimeAllotment = licenseOverview.GetAllotments("analyzer_time").FirstOrDefault(allotment => allotment.UsageClassIsTime());
            licenseVaultItem.AnalyzerTime = analyzerTimeAllotment?.Units ?? 0;
            licenseVaultItem.AnalyzerTimeOverage = analyzerTimeAllotment?.Overage ?? 0;
            licenseVaultItem.HasAnalyzerTime = licenseVaultItem.AnalyzerTime > 0D;

            // Unlike the counts above, the time unit is read from the definition's allotment,
            // using its usage minimum; a missing allotment or usage gives 0.
            var analyzerTimeUnitAllotment = licenseDefinition.GetAllotments("analyzer_time").FirstOrDefault(allotment => allotment.UsageClassIsTime());
            licenseVaultItem.AnalyzerTimeUnit = analyzerTimeUnitAllotment?.Usage?.Minimum ?? 0;
            licenseVaultItem.HasAnalyzerTimeUnit = licenseVaultItem.AnalyzerTimeUnit > 0;

            licenseVaultItem.LicenseOverview = licenseOverview;
            licenseVaultItem.LicenseDefinition = licenseDefinition;

            return licenseVaultItem;
        }

        /// <summary>
        /// Builds a plain-text summary of the license for the entity's key details. It returns an
        /// empty string when the definition's Valid, Features or Allotments is null. Otherwise it
        /// writes the blacklist flag, the number and the start and end of Valid. Then it writes one
        /// line per allotment that has units, using the first unit's count, and then a block per
        /// feature.
        /// </summary>
        private string CreateLefForSignedKey(LicenseDefinition licenseDefinition)
        {
            StringBuilder licenseDetails = new StringBuilder();

            if (licenseDefinition.Valid != null && licenseDefinition.Features != null && licenseDefinition.Allotments != null)
            {
                var validDateRange = licenseDefinition.Valid.Split('/');

                // An open start "." is shown as the earliest calendar date, while an open end
                // stays as "." in the text.
                var validFrom = validDateRange[0] == "." ? "0001-01-01" : validDateRange[0];
                var validTo = validDateRange[1];

                licenseDetails.Append($"isBlackListed: {licenseDefinition.BlackListed}\nLicense Number: {licenseDefinition.LicenseNumber}\nValid From: {validFrom}  {"12:00:00 AM"}\nValid To: {validTo}  {"12:00:00 AM"}\n".AsInvariant());

                foreach (var allotment in licenseDefinition.Allotments)
                {
                    if (allotment.Units != null)
                    {
                        licenseDetails.AppendFormat(CultureInfo.InvariantCulture, "Allotment " + allotment.Name + ":" + Convert.ToString(allotment.Units[0].Count, CultureInfo.InvariantCulture) + ";\n");
                    }
                }
                foreach (var feature in licenseDefinition.Features)
                {
                    // A feature's shown end is the part after '/' of its own Valid; when that is
                    // empty or ".", the license's end is used, so a feature valid as "./." shows
                    // the license's end.
                    var featureValidRange = string.IsNullOrEmpty(feature.Valid) ? "" : feature.Valid.Split('/')[1];
                    var validTill = string.IsNullOrEmpty(featureValidRange) || featureValidRange == "." ? validTo : featureValidRange;
                    licenseDetails.Append($"\nName: {feature.Name}\nValue: {feature.Value}\nValid: {validTill}\n".AsInvariant());
                }
            }

            return licenseDetails.ToString();
        }

        /// <summary>
        /// A test license is one whose edition value is test, case ignored; the same edition
        /// feature also feeds the ProductEnum parse in Parse.
        /// </summary>
        private static bool IsTestLicense(LicenseDefinition licenseDefinition)
        {
            return licenseDefinition.TryGetFeature(FEATURE_EDITION, out var editionFeature) && string.Equals(VALUE_TEST, editionFeature.Value, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ValueIsTrue(string value)
        {
            return string.Equals(VALUE_TRUE, value, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ValueIsYes(string value)
        {
            return string.Equals(VALUE_YES, value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null or empty means no limit and returns true without calling the parser. Otherwise the
        /// interval is parsed on every call, so a malformed string throws out of Parse, and now
        /// must lie within it with both ends inclusive.
        /// </summary>
        private bool IsValidTimeInterval(string interval)
        {
            return String.IsNullOrEmpty(interval) || _timeIntervalParser.Parse(interval).IsWithin(_dateTimeProvider.UtcNow());
        }
    }
}
