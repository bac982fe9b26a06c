/*
 * Builds a license vault item from a License and its license text (Lef), fetching that text over
 * the network when it is blank, and validates licenses before they are added or updated. Fetch
 * maps a stored license as it stands, or clears its Lef first so a fresh one is fetched, parsed
 * and serial-checked. AddOrUpdate checks the input fields, recomputes Check, makes sure a Lef is
 * loaded and parsed, maps, then runs prohibition and validation checks that throw on the first
 * failure. Each public call takes a parser from the provider, and Map reads every value from that
 * parser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Lef;
using Repository.Core.Exceptions;
using Repository.Core.Licensing.Extensions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.Core.Validation;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.Licensing.Lef
{
  public class LefServerFacade : ILefServerFacade
  {
    /// <summary>
    /// Called once at the start of each public method; the parser it returns is the one loaded by
    /// GetLefFromNetIfNotSet and then read by Map.
    /// </summary>
    private readonly Func<ILefParser> _lefParserProvider;

    public LefServerFacade(Func<ILefParser> lefParserProvider)
    {
      _lefParserProvider = lefParserProvider;
    }

    /// <summary>
    /// With forceFetch false the license is mapped with no fetch or serial check; with true a new
    /// Lef is always fetched, and a bad one ends in a LicenseException.
    /// </summary>
    public ILicenseVaultItem Fetch(License license, bool forceFetch)
    {
      var lefParser = _lefParserProvider();
      if (forceFetch)
      {
        // Blanking Lef is what forces the network fetch, because GetLefFromNetIfNotSet only
        // fetches when Lef is blank; the caller's License object sees the new text.
        license.Lef = string.Empty;
        license = GetLefFromNetIfNotSet(license, lefParser);
      }

      return Map(license, lefParser);
    }

    public ILicenseVaultItem AddOrUpdate(License license, string control, bool checkControl, IEnumerable<LicenseProductLevel> expectedProductLevels, bool checkProductLevels)
    {
      // Runs before Check is computed, so Check is never built from an empty serial, name or
      // organization.
      ValidateSerialNameAndOrganization(license, control, checkControl);

      // Recomputed on every call, so Check always matches the serial, organization and name being
      // saved.
      license.Check = GarvovexYZX.CalculateSerialCheckString(license.Serial, license.Organization, license.Name);

      var lefParser = _lefParserProvider();
      // The return value is not needed because the same License instance is changed in place.
      GetLefFromNetIfNotSet(license, lefParser);

      var licenseVaultItem = Map(license, lefParser);
      // The checks run in this order, so a multi-cloud license gets Forbidden before any expiry or
      // product level error.
      ProhibitLefMultiCloud(licenseVaultItem);
      ProhibitGarvovexLicenseServerLicenses(licenseVaultItem);
      ValidateLicenseVaultItem(licenseVaultItem, expectedProductLevels, checkProductLevels);
      
      return licenseVaultItem;
    }
    
    /// <summary>
    /// Writes status and product flags back onto the License entity as well as building the item,
    /// so callers that keep the entity see the mapped values.
    /// </summary>
    internal static ILicenseVaultItem Map(License license, ILefParser lefParser)
    {
      bool isExpired;
      bool isInvalid;
      bool isBlacklisted;
      license.StatusInformation(lefParser, out isExpired, out isInvalid, out isBlacklisted);
      
      license.IsInvalid = isInvalid;
      license.IsExpired = isExpired;
      // An expired license gets the reason "TIMELIMIT"; any other gets an empty string.
      license.ExpiredReason = license.IsExpired ? "TIMELIMIT" : string.Empty;
      license.IsBlacklisted = isBlacklisted;
      
      license.Product = license.Product(lefParser);
      license.IsSubscription = license.IsSubscription(lefParser);
      license.NumberOfCores = license.NumberOfCores(lefParser);
      license.IsCloudServices = license.IsCloudServices(lefParser);
      license.IsElastic = license.IsElastic(lefParser);

      var licenseVaultItem = new LicenseVaultItem
      {
        LicenseEntity = license,
        ProductLevels = new ReadOnlyCollection<LicenseProductLevel>((IList<LicenseProductLevel>)license.GetProductLevels(lefParser)),
        IsAvailable = license.IsAvailable(lefParser),
        NumberOfApps = license.NumberOfApps(lefParser),
        HasTokens = license.HasTokens(lefParser),
        TotalTokens = license.TotalTokens(lefParser),
        HasProfessional = license.HasProfessional(lefParser),
        Professional = license.Professional(lefParser),
        ProfessionalOverage = 0, // Professional overage value is only relevant for Sense Enterprise.
        HasAnalyzer = license.HasAnalyzer(lefParser),
        Analyzer = license.Analyzer(lefParser),
        AnalyzerOverage = 0, // Analyzer overage value is only relevant for Sense Enterprise.
        HasAnalyzerTime = license.HasAnalyzerTime(lefParser),
        HasAnalyzerTimeUnit = license.HasAnalyzerTimeUnit(lefParser),
        AnalyzerTime = license.AnalyzerTime(lefParser),
        AnalyzerTimeOverage = 0, // Analyzer time overage value is only relevant for Sense Enterprise.
        AnalyzerTimeUnit = license.AnalyzerTimeUnit(lefParser),
        IsTestLicense = license.IsTestLicense(lefParser),
        HasQsmBlackBerryDynamics = license.HasQsmBlackBerryDynamics(lefParser),
        HasQdmEssentials = license.HasQdmEssentials(lefParser),
        IsQlsLicense = license.IsQlsLicense(lefParser)
      };

      string[] associations;
      // DataMarketPackageValues is set only when the lookup succeeds; otherwise the item keeps its
      // default value.
      if (license.TryGetDataMarketPackageValues(lefParser, out associations))
      {
        licenseVaultItem.DataMarketPackageValues = associations;
      }

      return licenseVaultItem;
    }

    /// <summary>
    /// A null, empty or whitespace Lef is fetched; a Lef that is already stored is parsed as it is.
    /// Parsing must succeed before the serial check can run.
    /// </summary>
    private static License GetLefFromNetIfNotSet(License license, ILefParser lefParser)
    {
      if (string.IsNullOrWhiteSpace(license.Lef))
      {
        license.Lef = license.GetLefFromNet(lefParser);
      }

      if (!lefParser.ParseLef(license.Lef))
      {
        throw new LicenseException(() => QRS.repository_core_licensing_leflicensing_lefserverfacade_invalid_lef);
      }

      if (!lefParser.IsSerialOk(license.Serial))
      {
        throw new LicenseException(() => QRS.repository_core_licensing_leflicensing_lefserverfacade_lef_serial_mismatch);
      }

      return license;
    }

    /// <summary>
    /// Only LEF licenses are checked; any one of cloud services, elastic or analyzer time on a
    /// mapped item is enough to throw Forbidden.
    /// </summary>
    private static void ProhibitLefMultiCloud(ILicenseVaultItem item)
    {
      if (item.IsLefLicense)
      {
        if (item.LicenseEntity.IsCloudServices
            || item.LicenseEntity.IsElastic
            || item.HasAnalyzerTime)
        {
          throw Garvovex.Sense.Common.Exceptions.BackendException.Forbidden(() => QRS.repository_core_licensing_licensevault_multi_cloud_prohibited);
        }
      }
    }

    private void ProhibitGarvovexLicenseServerLicenses(ILicenseVaultItem item)
    {
      // The broken rule is attached to the license entity as a whole rather than to one property.
      if (item.IsLefLicense && item.IsQlsLicense)
      {
        throw new ValidationFailedException(new[]
          {new BrokenRule(item.LicenseEntity, new LocalizedResource(() => QRS.repository_core_licensing_licensevault_qls_license_prohibited))});
      }
    }

    /// <summary>
    /// All failures are gathered before throwing, so empty Serial and Name together give one
    /// exception with two broken rules.
    /// </summary>
    private static void ValidateSerialNameAndOrganization(License license, string control, bool checkControl)
    {
      var brokenRules = new List<BrokenRule>();

      if (string.IsNullOrEmpty(license.Serial))
      {
        brokenRules.Add(new BrokenRule(license, nameof(license.Serial), new LocalizedResource(() => Localization.QRS.repository_core_validation_templates_validator_invalid_value, nameof(license.Serial))));
      }
      if (string.IsNullOrEmpty(license.Name))
      {
        brokenRules.Add(new BrokenRule(license, nameof(license.Name), new LocalizedResource(() => Localization.QRS.repository_core_validation_templates_validator_invalid_value, nameof(license.Name))));
      }
      if (string.IsNullOrEmpty(license.Organization))
      {
        brokenRules.Add(new BrokenRule(license, nameof(license.Organization), new LocalizedResource(() => Localization.QRS.repository_core_validation_templates_validator_invalid_value, nameof(license.Organization))));
      }
      if (checkControl && !GarvovexYZX.XYZ1(license.Serial, control))
      {
        brokenRules.Add(new BrokenRule(license, new LocalizedResource(() => QRS.repository_core_licensing_leflicensing_lefserverfacade_invalid_serial)));
      }

      if (brokenRules.Any())
      {
        throw new ValidationFailedException(brokenRules);
      }
    }
    /// <summary>
    /// Expiry is checked first, then a missing product level, then, if asked, that every expected
    /// level is on the item.
    /// </summary>
    private static void ValidateLicenseVaultItem(ILicenseVaultItem item, IEnumerable<LicenseProductLevel> licenseProductLevels, bool checkProductLevels)
    {
      if (item.LicenseEntity.IsExpired)
      {
        throw new LicenseException(() => QRS.repository_core_licensing_licensevault_license_expired);
      }

      if (!item.ProductLevels.Any())
      {
        throw new LicenseException(() => QRS.repository_core_licensing_licensevault_invalid_productlevel);
      }

      if (checkProductLevels)
      {
        // For example, expected levels {A, B} against item levels {A} fail, while an empty
        // expected list always passes.
        if (!licenseProductLevels.All(item.ProductLevels.Contains))
        {
          throw new LicenseException(() => QRS.repository_core_licensing_licensevault_wrong_productlevel);
        }
      }
    }
  }
}
