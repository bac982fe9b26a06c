using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Repository.Core.Exceptions;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.LEF;
using Repository.Core.Settings;
using Repository.Domain.Model.Interfaces;
using Repository.Localization;
using Garvovex.Sense.Lef;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Extension methods for <see cref="License"/>
    /// </summary>
    public static class LicenseExtensions
    {
        /// <summary>
        /// Dates in LEF features are read with "-" as the separator, so the pattern yyyy/MM/dd
        /// matches text such as 2024-05-31.
        /// </summary>
        static LicenseExtensions()
        {
            DateTimeFormat = new DateTimeFormatInfo() {DateSeparator = "-", ShortDatePattern = "yyyy/MM/dd",};
        }

        /// <summary>
        /// Version/Build date that should be checked against.
        /// If this date is lower than the license start date, then the license is considered expired
        /// </summary>
        public static DateTime ProductDate { get; } = new DateTime(2016, 6, 3);

        /// <summary>
        /// Time interval after which a disassigned user/analyzer will release its access type to another candidate
        /// </summary>
        public static TimeSpan QuarantineDuration { get; } = TimeSpan.FromDays(7);

        /// <summary>
        /// Applies to licenses with product = subscription. Defines the grace period before the end date where
        /// offline licenses will stop working
        /// </summary>
        public static TimeSpan SubscriptionGracePeriod { get; } = TimeSpan.FromDays(5);

        /// <summary>
        /// Get current product level
        /// </summary>
        /// <param name="license">license</param>
        /// <param name="parser">parser</param>
        public static List<LicenseProductLevel> GetProductLevels(this License license, IQSLEFParser parser)
        {
            // An empty LEF or one that fails to parse yields an empty list, never null.
            if (string.IsNullOrEmpty(license.Lef))
            {
                return new List<LicenseProductLevel>();
            }
            if (!parser.ParseLEF(license.Lef))
            {
                return new List<LicenseProductLevel>();
            }
            var list = new List<LicenseProductLevel>();
            foreach (var item in parser.GetFeatures("PRODUCTLEVEL"))
            {
                // Values that name no enum member are skipped. Enum.TryParse also accepts numeric
                // text, even for numbers that are not defined members.
                if (Enum.TryParse(item.Value, out LicenseProductLevel level))
                {
                    list.Add(level);
                }
            }
            return list;
        }

        /// <summary>
        /// Verify that the license contains a specific product level
        /// </summary>
        /// <param name="license">license</param>
        /// <param name="parser">parser</param>
        /// <param name="level">product level, should be composed from enum LicenseProductLevel</param>
        public static bool IsProductLevel(this License license, IQSLEFParser parser, LicenseProductLevel level)
        {
            if (string.IsNullOrEmpty(license.Lef))
            {
                return false;
            }
            if (!parser.ParseLEF(license.Lef))
            {
                return false;
            }
            // Matches only on the invariant-culture integer text of the level, so a feature
            // written as the enum name does not match here.
            return parser.GetFeatures("PRODUCTLEVEL").Exists(f => f.Value == ((int)level).ToString(CultureInfo.InvariantCulture));
        }

        private static string GetFullVersionString()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private static readonly DateTimeFormatInfo DateTimeFormat;

        /// <summary>
        /// Fetch LEF from the online provisioning service
        /// </summary>
        /// <exception cref="ServiceUnavailableException">Thrown if service is unavailable</exception>
        /// <exception cref="ValidationFailedException">Thrown if no license(s) exist for the information supplied or if the fetch contains parsing errors</exception>
        /// <param name="license">license</param>
        /// <param name="parser">parser</param>
        /// <returns>Retrieved LEF</returns>
        public static string GetLEFFromNet(this License license, IQSLEFParser parser)
        {
            if (parser == null)
            {
                throw new ArgumentNullException(nameof(parser));
            }
            // Sends the executing assembly version, not the product date, with the serial, name
            // and organization.
            var lef = parser.GetLEFFromNet(license.Serial, GetFullVersionString(), license.Name, license.Organization);
            // A blank reply counts as the service being unavailable.
            if (string.IsNullOrWhiteSpace(lef))
            {
                throw new ServiceUnavailableException(QRS.repository_core_repository_licenserepository_service_unavailable);
            }
            // The server reports failures inside the body as text beginning "|Error" (any case),
            // so the text is wrapped in a validation failure rather than returned.
            if (lef.StartsWith("|Error", StringComparison.OrdinalIgnoreCase))
            {
                throw new ValidationFailedException(new BrokenRule(license, string.Format(CultureInfo.CurrentCulture, QRS.repository_core_repository_licenserepository_lefserver_error, lef)));
            }
            return lef;
        }

        /// <summary>
        /// Check if given access type can be deleted
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="license">license</param>
        public static bool CanDelete(this LicenseUserAccessType item, License license)
        {
            // A test licence makes the entry deletable at once. Otherwise, or with a null licence,
            // it must be unused for longer than QuarantineDuration. IsTestLicense throws if the
            // LEF does not parse.
            return license != null && license.IsTestLicense() || item.LastUsed < DateTime.Now - QuarantineDuration;
        }

        /// <summary>
        /// Check if given access type can be deleted
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="license">license</param>
        public static bool CanDelete(this LicenseAnalyzerAccessType item, License license)
        {
            return license != null && license.IsTestLicense() || item.LastUsed < DateTime.Now - QuarantineDuration;
        }

        /// <summary>
        /// Check if given access type can be deleted
        /// </summary>
        /// <param name="item">item</param>
        /// <param name="license">license</param>
        public static bool CanDelete(this LicenseProfessionalAccessType item, License license)
        {
            return license != null && license.IsTestLicense() || item.LastUsed < DateTime.Now - QuarantineDuration;
        }

        /// <summary>
        /// Check if license is expired
        /// </summary>
        public static bool IsExpired(this License license)
        {
            // Uses a fresh parser, so this never disturbs a parser the caller is holding.
            return IsExpired(license, new QSLEFParser());
        }

        /// <summary>
        /// Verify validity of a license feature (qualifies for expire OR start end)
        /// </summary>
        /// <param name="feature">LEF feature</param>
        /// <param name="date">Now</param>
        /// <param name="grace">Grace period</param>
        public static bool FeatureIsOutsideDate(LEFFeature feature, DateTime date, TimeSpan grace = new TimeSpan())
        {
            // Outside when End plus grace is before date, or Start is after date. A missing or
            // unparsable End or Start never counts as outside. With End on day D and the 5-day
            // grace, the licence is still valid on D+5 (D+5 00:00 is not earlier than today) and
            // outside from D+6.
            return
                DateTime.TryParse(feature.End, DateTimeFormat, DateTimeStyles.None, out DateTime time)
                && time.Add(grace) < date
                || DateTime.TryParse(feature.Start, DateTimeFormat, DateTimeStyles.None, out time) && time > date;
        }

        /// <summary>
        /// Check if license is expired by certain rules
        /// </summary>
        /// <param name="license">License</param>
        /// <param name="parser">LEF parser</param>
        public static bool IsExpired(this License license, IQSLEFParser parser)
        {
            if (parser == null)
            {
                throw new ArgumentNullException("parser");
            }
            if (license == null)
            {
                return false;
            }
            // An unparsable or blacklisted LEF is reported as not expired. Callers such as
            // IsAvailable check blacklisting and validity separately.
            if (!parser.ParseLEF(license.Lef))
            {
                return false;
            }
            if (parser.IsBlacklisted())
            {
                return false;
            }
            var limitFeature = parser.GetFeatures("PRODUCTLEVEL").FirstOrDefault(x => x.Value == "50");
            if (limitFeature != null)
            {
                // compare product date
                if (FeatureIsOutsideDate(limitFeature, ProductDate))
                {
                    return true;
                }
            }
            var timeLimitFeature = parser.GetFeature("TIMELIMIT");
            if (timeLimitFeature != null)
            {
                // compare license start/end dates (not maintenance)
                if (FeatureIsOutsideDate(timeLimitFeature, DateTime.Today))
                {
                    return true;
                }
            }
            var productFeature = parser.GetFeature("PRODUCT");
            if (productFeature != null && productFeature.Value == "SUBSCRIPTION")
            {
                // special compare for subscription license (where product == SUBSCRIPTION)
                if (FeatureIsOutsideDate(productFeature, DateTime.Today, SubscriptionGracePeriod))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Attempt to parse tokens feature in LEF
        /// </summary>
        /// <receives>License to check</receives>
        /// <returns>Total tokens if any</returns>
        public static int TotalTokens(this License license)
        {
            // Returns 0 for a null, expired, unparsable or blacklisted licence and for a missing
            // or non-numeric TOKENS value, so 0 never means that a licence exists.
            if (license == null || license.IsExpired())
            {
                return 0;
            }
            var parser = new QSLEFParser();
            if (!parser.ParseLEF(license.Lef))
            {
                return 0;
            }
            if (parser.IsBlacklisted())
            {
                return 0;
            }
            var tokens = parser.GetFeature("TOKENS");
            return tokens == null
                ? 0
                : int.TryParse(tokens.Value, out int result) ? result : 0;
        }

        /// <summary>
        /// Checks if a licence is blacklisted
        /// </summary>
        /// <receives>License to check</receives>
        public static bool IsBlacklisted(this License license)
        {
            if (license == null)
            {
                return false;
            }
            var parser = new QSLEFParser();
            if (!parser.ParseLEF(license.Lef))
            {
                return false;
            }
            return parser.IsBlacklisted();

        }

        /// <summary>
        /// Check if the license is a test license
        /// </summary>
        /// <receives>License to check</receives>
        public static bool IsTestLicense(this License license)
        {
            if (license == null)
            {
                throw new ArgumentNullException("license");
            }
            var parser = new QSLEFParser();
            if (parser == null || !parser.ParseLEF(license.Lef))
            {
                // Throws rather than returning false, so CanDelete and other callers fail when the
                // LEF does not parse.
                throw new ValidationFailedException();
            }
            return parser.GetFeatures("TEST_EDITION").Any(item => item.Value.Equals("YES")) || parser.GetFeatures("SPECIAL_EDITION").Any(item => item.Value.Equals("TEST"));
        }


        /// <summary>
        /// Verify is license is available for other usage
        /// </summary>
        /// <param name="license">license</param>
        public static bool IsAvailable(this License license)
        {
            // Each check parses the LEF again with its own parser.
            return license != null && !license.IsExpired() && !license.IsBlacklisted() && !license.IsInvalid(new QSLEFParser());
        }

        /// <summary>
        /// Checks if license is invalid based on equality of checked string and serial/lef check integrity
        /// </summary>
        /// <receives>License</receives>
        /// <localizable>false</localizable>
        public static bool IsInvalid(this License license, IQSLEFParser parser)
        {
            if (parser == null)
            {
                throw new ArgumentNullException("parser");
            }
            if (license == null)
            {
                // A null licence or an unparsable LEF counts as invalid, the opposite of IsExpired
                // and IsBlacklisted, which return false for these.
                return true;
            }
            if (!parser.ParseLEF(license.Lef))
            {
                return true;
            }
            var concatenate = GarvovexYZX.CalculateSerialCheckString(license.Serial, license.Organization, license.Name);
            // Both the stored check string and the serial check against the LEF must pass.
            return !license.Check.Equals(concatenate) || !parser.IsSerialOk(license.Serial);
        }

        /// <summary>
        /// Product enumeration type, community or enterprise
        /// </summary>
        /// <param name="license"></param>
        /// <param name="parser"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Enum.TryParse<Repository.Domain.Model.ProductEnum>(System.String,System.Boolean,Repository.Domain.Model.ProductEnum@)")]
        public static ProductEnum Product(this License license, IQSLEFParser parser)
        {
            // The null-licence check comes first, so a null parser is only rejected when a licence
            // is given.
            if (license == null)
            {
                return ProductEnum.Unknown;
            }
            if (parser == null)
            {
                throw new ArgumentNullException("parser");
            }
            if (!parser.ParseLEF(license.Lef))
            {
                return ProductEnum.Unknown;
            }
            var product = parser.GetFeature("PRODUCT");
            // Case-insensitive. Missing or unrecognized values give Unknown.
            if (product != null && Enum.TryParse(product.Value, true, out ProductEnum result))
            {
                return result;
            }
            return ProductEnum.Unknown;
        }

        /// <summary>
        /// Extract NUMBER_OF_APPS
        /// </summary>
        /// <receives>License</receives>
        public static int NumberOfApps(this License license)
        {
            return TryParseNumericAttributeValue(license, "NUMBER_OF_APPS", new QSLEFParser());
        }

        /// <summary>
        /// Extract NO_OF_CORES, or PLATFORM_NO_OF_CORES if that is not set
        /// </summary>
        /// <receives>License</receives>
        public static int NumberOfCores(this License license, IQSLEFParser parser = null)
        {
            int value = TryParseNumericAttributeValue(license, "NO_OF_CORES", parser ?? new QSLEFParser());
            // Zero and -1 (no value) both trigger the fallback. Passing a parser makes both
            // lookups reparse that same instance.
            if (value <= 0)
            {
                value = TryParseNumericAttributeValue(license, "PLATFORM_NO_OF_CORES", parser ?? new QSLEFParser());
            }
            return value;
        }

        /// <summary>
        /// Extract absolute integer value from LEF attribute given as name.
        /// </summary>
        /// <param name="license"></param>
        /// <param name="attributeName"></param>
        /// <param name="parser"></param>
        /// <returns>Parsed integer; -1 if not.</returns>
        private static int TryParseNumericAttributeValue(this License license, string attributeName, IQSLEFParser parser)
        {
            // Every failure, including an expired or blacklisted licence, gives -1, so callers
            // cannot tell the causes apart.
            if (license == null)
            {
                return -1;
            }
            if (!parser.ParseLEF(license.Lef))
            {
                return -1;
            }
            if (parser.IsBlacklisted())
            {
                return -1;
            }
            // Reuses the caller's parser, which reparses the same LEF and leaves the parser in
            // that parsed state.
            if (license.IsExpired(parser))
            {
                return -1;
            }
            var attribute = parser.GetFeature(attributeName);
            if (attribute == null)
            {
                return -1;
            }
            return int.TryParse(attribute.Value, out int numberOfApps) ? numberOfApps : -1;
        }
    }
}
