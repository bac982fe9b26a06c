/*
 * Answers licensing questions about a License by parsing its Lef text with an ILefParser and
 * reading features from it: validity, expiry, blacklisting, product level, product, and counts
 * such as tokens, cores and apps. Nearly every query first calls ParseLef on the license's Lef and
 * then reads GetFeature, GetFeatures or IsBlacklisted. It relies on the parser keeping that parsed
 * state until the next parse, so the parser's state is replaced on each such call. Summed counts
 * go through IsAvailable, which combines IsInvalid, IsExpired and IsBlacklisted, and skip features
 * whose Start/End range excludes today.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Lef;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation;

namespace Repository.Core.Licensing.Extensions
{
  public static class LicenseExtensions
  {
    /// <summary>
    /// Returns true when date falls after End plus grace, or before Start. An End or Start that is
    /// missing or fails to parse leaves that side unbounded. Example with a 5-day grace: an End ten
    /// days before date is outside, but an End three days before date is not.
    /// </summary>
    public static bool FeatureIsOutsideDate(this LefFeature feature, DateTime date, TimeSpan grace = default(TimeSpan))
    {
      DateTime dateTimeValue;

      //check end date against given date + grace
      if (DateTime.TryParse(feature.End, DateTimeFormat, DateTimeStyles.None, out dateTimeValue))
      {
        if (dateTimeValue.Add(grace) < date)
        {
          return true;
        }
      }

      //check start date against given date
      if (DateTime.TryParse(feature.Start, DateTimeFormat, DateTimeStyles.None, out dateTimeValue))
      {
        if (dateTimeValue > date)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Reference date used only by IsExpired for product-level features with value "50", in place
    /// of today.
    /// </summary>
    public static DateTime ProductDate { get; } = new DateTime(2016, 6, 3);
    /// <summary>
    /// Days added after a subscription feature's End before IsExpired treats the license as
    /// expired.
    /// </summary>
    public static TimeSpan SubscriptionGracePeriod { get; } = TimeSpan.FromDays(5);

    /// <summary>
    /// In the pattern the "/" stands for the date separator, so with "-" set here, year-month-day
    /// text joined by hyphens parses.
    /// </summary>
    internal static DateTimeFormatInfo DateTimeFormat { get; } = new DateTimeFormatInfo
    {
      DateSeparator = "-",
      ShortDatePattern = "yyyy/MM/dd"
    };

    /// <summary>
    ///   Check if license has a certain attribute, assuming the license is usable. If a non-<code>null</code> value is provided,
    ///  it'll work the same way as <see cref="LefParserExtensions.GetFeatures(ILefParser, LefAttribute)"/> work, otherwise the check will be done by name only.
    /// </summary>
    /// <param name="license"></param>
    /// <param name="parser"></param>
    /// <param name="attribute"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool HasAttributeValue(this License license, ILefParser parser, LefAttribute attribute, string value = null) => license.HasAttributeValue(parser, attribute, out var _, value);

    /// <summary>
    ///   Check if license has a certain attribute, assuming the license is usable. If a non-<code>null</code> value is provided,
    ///  it'll work the same way as <see cref="LefParserExtensions.GetFeatures(ILefParser, LefAttribute)"/> work, otherwise the check will be done by name only.
    /// <para>The <paramref name="feature"/> parameter will contain the first feature found, or null if none is.</para>
    /// </summary>
    /// <param name="license"></param>
    /// <param name="parser"></param>
    /// <param name="attribute"></param>
    /// <param name="feature"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool HasAttributeValue(this License license, ILefParser parser, LefAttribute attribute, out LefFeature feature, string value = null)
    {
      // The null check on parser comes before anything else, while a null license or blank Lef is
      // only reported as false.
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      feature = null;

      // A LEF that fails to parse is treated as having no attributes, so the result is false and
      // feature is null.
      if (string.IsNullOrWhiteSpace(license?.Lef) || !parser.ParseLef(license.Lef))
      {
        return false;
      }

      var features = parser.GetFeatures(attribute);
      // Matching against value uses exact, case-sensitive string equality. Start/End dates are not
      // checked here, so an out-of-range feature still counts.
      feature = value == null ? features.FirstOrDefault() : features.FirstOrDefault(x => x.Value == value);

      return feature != null;
    }

    public static List<LicenseProductLevel> GetProductLevels(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // The empty-Lef and parse-failure cases both yield a new empty list rather than null.
      if (string.IsNullOrEmpty(license.Lef))
      {
        return new List<LicenseProductLevel>();
      }

      if (!parser.ParseLef(license.Lef))
      {
        return new List<LicenseProductLevel>();
      }

      var productLevels = new List<LicenseProductLevel>();
      var features = parser.GetFeatures(LefAttribute.ProductLevel);

      foreach (var feature in features)
      {
        // Values that do not parse as a LicenseProductLevel are skipped silently, so the list may
        // be shorter than the number of PRODUCT_LEVEL features.
        if (Enum.TryParse(feature.Value, out LicenseProductLevel result))
        {
          productLevels.Add(result);
        }
      }

      return productLevels;
    }

    public static bool IsProductLevel(this License license, ILefParser parser, LicenseProductLevel level)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      if (string.IsNullOrEmpty(license.Lef))
      {
        return false;
      }

      if (!parser.ParseLef(license.Lef))
      {
        return false;
      }

      // Compares against the level's integer written with invariant culture. A feature only
      // matches if its value is that number in text, for example "3", not the level's name.
      return parser.GetFeatures(LefAttribute.ProductLevel).Exists(f => f.Value == ((int) level).ToString(CultureInfo.InvariantCulture));
    }

    private static string GetFullVersionString()
    {
      return Component.Version.ToString();
    }


    public static string GetLefFromNet(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // Sends the serial, this component's version, name and organization to the parser's network
      // lookup. The returned LEF is not parsed or stored here.
      string lef = parser.GetLefFromNet(license.Serial, GetFullVersionString(), license.Name, license.Organization);

      if (string.IsNullOrWhiteSpace(lef))
      {
        // An empty or whitespace reply is treated as the service being unreachable.
        throw new ServiceUnavailableException( () => QRS.repository_core_repository_licenserepository_service_unavailable);
      }

      // A reply starting with "|Error", in any letter case, becomes a validation failure whose
      // message carries the whole reply text.
      if (lef.StartsWith("|Error", StringComparison.OrdinalIgnoreCase))
      {
        throw new ValidationFailedException(new BrokenRule(license, new LocalizedResource(() => QRS.repository_core_lefserver_error, new object[] { lef })));
      }

      return lef;
    }

    /// <summary>
    /// Public wrapper that exposes the private check through an out parameter.
    /// </summary>
    public static void IsExpired(this License license, ILefParser parser, out bool expired)
    {
      expired = license.IsExpired(parser);
    }


    private static bool IsExpired(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // An unparseable LEF is not reported as expired; IsInvalid reports that case instead.
      if (!parser.ParseLef(license.Lef))
      {
        return false;
      }

      // Blacklisting is likewise reported only by IsBlacklisted, so a blacklisted license is not
      // also flagged as expired.
      if (parser.IsBlacklisted())
      {
        return false;
      }

      var features = parser.GetFeatures(LefAttribute.ProductLevel);
      // The first product-level feature with value "50" is checked against the fixed ProductDate
      // instead of today, with no grace.
      LefFeature feature = features.FirstOrDefault(x => x.Value == "50");
      if (feature != null)
      {
        DateTime now = ProductDate;
        if (FeatureIsOutsideDate(feature, now))
        {
          return true;
        }
      }

      feature = parser.GetFeature(LefAttribute.TimeLimit);
      if (feature != null)
      {
        if (FeatureIsOutsideDate(feature, DateTime.Today))
        {
          return true;
        }
      }

      // The subscription check uses the first Subscription feature and allows
      // SubscriptionGracePeriod past its End before counting as expired.
      if (license.IsSubscription(parser, out var lefFeature))
      {
        if (FeatureIsOutsideDate(lefFeature, DateTime.Today, SubscriptionGracePeriod))
        {
          return true;
        }
      }

      return false;
    }

    public static int TotalTokens(this License license, ILefParser parser)
    {
      // When IGNORE_TOKENS is "YES", no tokens are counted at all, even if Tokens features exist.
      if (license.HasAttributeValue(parser, LefAttribute.IgnoreTokens, "YES"))
      {
        return 0;
      }

      return license.SumUpNumericAttributeInDateRange(parser, LefAttribute.Tokens, 0);
    }

    public static bool HasTokens(this License license, ILefParser parser)
    {
      // Checks only that a Tokens feature exists and is not ignored. Unlike TotalTokens, it does
      // not require the license to be available or the feature to be in date.
      return license.HasAttributeValue(parser, LefAttribute.Tokens) && !license.HasAttributeValue(parser, LefAttribute.IgnoreTokens, "YES");
    }

    public static int Professional(this License license, ILefParser parser)
    {
      return license.SumUpNumericAttributeInDateRange(parser, LefAttribute.Professional, 0);
    }

    public static bool HasProfessional(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.Professional);
    }

    public static int Analyzer(this License license, ILefParser parser)
    {
      return license.SumUpNumericAttributeInDateRange(parser, LefAttribute.Analyzer, 0);
    }

    public static bool HasAnalyzer(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.Analyzer);
    }

    public static bool IsTestLicense(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // Unlike the other checks, an unparseable LEF throws here instead of returning false. The
      // HasAttributeValue calls below parse it again.
      if (!parser.ParseLef(license.Lef))
      {
        throw new ValidationFailedException();
      }

      // Example: TEST_EDITION=YES or SPECIAL_EDITION=TEST each make this true. Both matches are
      // exact and case-sensitive.
      return license.HasAttributeValue(parser, LefAttribute.TestEdition, "YES") ||
             license.HasAttributeValue(parser, LefAttribute.SpecialEdition, "TEST");
    }

    public static bool IsAvailable(this License license, ILefParser parser)
    {
      // Short-circuits in order, so a null license never reaches the parser, and the expiry and
      // blacklist checks run only for a valid license. When all checks pass, the last parse was of
      // this license's Lef, and later reads rely on that.
      return license != null && !license.IsInvalid(parser) && !license.IsExpired(parser) && !license.IsBlacklisted(parser);
    }

    /// <summary>
    /// Each flag is computed independently with its own parse, so an invalid license can also
    /// report expired or blacklisted.
    /// </summary>
    public static void StatusInformation(this License license, ILefParser parser, out bool expired, out bool invalid, out bool blacklisted)
    {
      expired = license.IsExpired(parser);
      invalid = license.IsInvalid(parser);
      blacklisted = license.IsBlacklisted(parser);
    }

    private static bool IsBlacklisted(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // An unparseable LEF is not reported as blacklisted.
      return parser.ParseLef(license.Lef) && parser.IsBlacklisted();
    }

    private static bool IsInvalid(this License license, ILefParser parser)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      if (!parser.ParseLef(license.Lef))
      {
        return true;
      }

      string serialCheck = GarvovexYZX.CalculateSerialCheckString(license.Serial, license.Organization, license.Name);
      // Invalid when the stored Check differs from the check string computed from serial,
      // organization and name, or when the parser rejects the serial.
      return !license.Check.Equals(serialCheck) || !parser.IsSerialOk(license.Serial);
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Enum.TryParse<Repository.Domain.Model.ProductEnum>(System.String,System.Boolean,Repository.Domain.Model.ProductEnum@)")]
    public static ProductEnum Product(this License license, ILefParser parser)
    {
      // A null license, an unparseable LEF, a missing Product feature or an unrecognised value all
      // fall back to Analytic.
      if (license == null)
      {
        return ProductEnum.Analytic;
      }
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      if (!parser.ParseLef(license.Lef))
      {
        return ProductEnum.Analytic;
      }

      LefFeature feature = parser.GetFeature(LefAttribute.Product);

      // Parsing ignores letter case, so "analytic" and "Analytic" both match.
      if (feature != null && Enum.TryParse(feature.Value, true, out ProductEnum result))
      {
        return result;
      }

      return ProductEnum.Analytic;
    }

    /// <summary>
    ///   Returns the number of apps attribute from the <see cref="License.Lef"/>
    /// </summary>
    /// <param name="license"></param>
    /// <param name="parser"></param>
    /// <returns>Number of apps of -1 on error</returns>
    public static int NumberOfApps(this License license, ILefParser parser)
    {
      // Returns -1 when the license is not available, has no NUMBER_OF_APPS feature, or its value
      // is not an integer.
      return license.TryParseNumericAttributeValue(parser, LefAttribute.NumberOfApps, -1);
    }

    /// <summary>
    ///   Returns the number of cores attribute from the <see cref="License.Lef"/>
    /// </summary>
    /// <param name="license"></param>
    /// <param name="parser"></param>
    /// <returns>Number of cores of -1 on error</returns>
    public static int NumberOfCores(this License license, ILefParser parser)
    {
      // Example: NO_OF_CORES=0 and PLATFORM_NO_OF_CORES=8 give 8. If both are missing, the result
      // is -1. The platform value is used even when it is also 0 or -1.
      int result = license.TryParseNumericAttributeValue(parser, LefAttribute.NoOfCores, -1);
      if (result <= 0) // LEF can contain NoOfCores=0, so we need to check PlatformNoOfCores as well
      {
        result = license.TryParseNumericAttributeValue(parser, LefAttribute.PlatformNoOfCores, -1);
      }
      return result;
    }

    /// <summary>
    ///   Whether the license has a subscription attribute.
    /// </summary>
    /// <param name="license"></param>
    /// <param name="parser"></param>
    /// <returns>Whether the license has a subscription attribute</returns>
    public static bool IsSubscription(this License license, ILefParser parser)
    {
      return license.IsSubscription(parser, out var _);
    }

    public static bool IsSubscription(this License license, ILefParser parser, out LefFeature lefFeature)
    {
      // The out feature is the first Subscription feature, which IsExpired uses for its date
      // check.
      return license.HasAttributeValue(parser, LefAttribute.Subscription, out lefFeature);
    }

    public static bool IsCloudServices(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.CloudServices, "YES");
    }

    public static bool IsElastic(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.Elastic, "YES");
    }

    public static bool HasQsmBlackBerryDynamics(this License license, ILefParser parser)
    {
      if (license.HasAttributeValue(parser, LefAttribute.QsmBlackBerryDynamics, out var feature, "YES"))
      {
        // A "YES" feature only counts while today lies within its Start/End range.
        return !FeatureIsOutsideDate(feature, DateTime.Today);
      }
      return false;
    }

    public static bool HasQdmEssentials(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.QdmEssentials);
    }

    public static bool TryGetDataMarketPackageValues(this License license, ILefParser parser, out string[] values)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      // Reports false with null values only when the LEF is empty or does not parse. A parsed LEF
      // with no packages still returns true with an empty array.
      if (string.IsNullOrEmpty(license.Lef) || !parser.ParseLef(license.Lef))
      {
        values = null;
        return false;
      }

      // Out-of-range packages are filtered using the current time, not just today's date.
      values = parser.GetFeatures(LefAttribute.DataMarketPackage)
                     .Where(p => !FeatureIsOutsideDate(p, DateTime.Now))
                     .Select(f => f.Value).ToArray();
      return true;
    }

    public static bool IsQlsLicense(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.Qls, "YES");
    }

    public static bool HasAnalyzerTime(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.AnalyzerTime);
    }

    public static int AnalyzerTime(this License license, ILefParser parser)
    {
      // Reads only the first ANALYZER_TIME feature, and its dates are not checked.
      // AnalyzerTimeUnit, by contrast, sums every in-date feature.
      return license.TryParseNumericAttributeValue(parser, LefAttribute.AnalyzerTime, 0);
    }

    public static bool HasAnalyzerTimeUnit(this License license, ILefParser parser)
    {
      return license.HasAttributeValue(parser, LefAttribute.AnalyzerTimeUnit);
    }

    public static int AnalyzerTimeUnit(this License license, ILefParser parser)
    {
      return license.SumUpNumericAttributeInDateRange(parser, LefAttribute.AnalyzerTimeUnit, 0);
    }

    /// <summary>
    /// Returns failValue when the license is unavailable, the feature is absent, or its value is
    /// not an integer. GetFeature reads from the parse that IsAvailable performed last.
    /// </summary>
    private static int TryParseNumericAttributeValue(this License license, ILefParser parser, LefAttribute attribute, int failValue)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      if (!license.IsAvailable(parser))
      {
        return failValue;
      }

      LefFeature feature = parser.GetFeature(attribute);

      if (feature == null)
      {
        return failValue;
      }

      if (!int.TryParse(feature.Value, out int value))
      {
        return failValue;
      }

      return value;
    }

    /// <summary>
    /// Adds every integer-valued feature of the attribute whose range includes today. Example:
    /// values "10", "x" and "5", where the "5" has already ended, give 10. A list with no features
    /// returns failValue.
    /// </summary>
    private static int SumUpNumericAttributeInDateRange(this License license, ILefParser parser, LefAttribute attribute, int failValue)
    {
      if (parser == null)
      {
        throw new ArgumentNullException(nameof(parser));
      }

      if (!license.IsAvailable(parser))
      {
        return failValue;
      }

      var features = parser.GetFeatures(attribute);

      if (features.Count == 0)
      {
        return failValue;
      }

      int value = 0;

      foreach (LefFeature feature in features)
      {
        if (int.TryParse(feature.Value, out int temp))
        {
          if (!FeatureIsOutsideDate(feature, DateTime.Today))
          {
            value += temp;
          }
        }
      }

      return value;
    }

    public static bool IsLefLicense(this License license)
    {
      // A license with a null or empty Key counts as a LEF license. Any other Key makes it a
      // signed-key license.
      return string.IsNullOrEmpty(license.Key);
    }

    public static bool IsSignedKeyLicense(this License license)
    {
      return !license.IsLefLicense();
    }
  }
}
