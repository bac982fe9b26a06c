/*
 * Parses HTTP Accept-Encoding and Accept-Language header values. Both split the header on commas,
 * then split each entry on ';' and '=', so "gzip;q=0.5" becomes the coding, "q" and the value.
 * Both use TryParseQualityValue for the q parameter. PreferredEncoding reduces the entries to one
 * chosen coding, while PreferredLanguage returns every well-formed language with its quality, in a
 * fixed order.
 */
namespace Repository.Communication.StaticContent
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public static class EncodingHelper
    {
        public static string PreferredEncoding(string acceptEncoding, bool avoidCompression)
        {
            if (string.IsNullOrWhiteSpace(acceptEncoding))
            {
                return ContentCoding.Identity;
            }

            // -2.0 marks a coding the header never mentions, and -1.0 marks one mentioned with a
            // malformed parameter. Both stay below any real quality of 0 to 1, and Math.Max keeps
            // the best value when a coding repeats.
            double identityQuality = -2.0;
            double gzipQuality = -2.0;
            double deflateQuality = -2.0;
            double wildcardQuality = -2.0;
            bool identityAcceptable;

            foreach (var entry in acceptEncoding.Split(new[] { ',' }))
            {
                var parts = entry.Split(new[] { ';', '=' });
                var coding = parts[0].Trim();
                var quality = 1.0;
                // Any parameter other than exactly one case-sensitive q with a valid value gives
                // -1.0, for example "gzip;level=1" or "gzip;Q=0.5". Such a coding can never win,
                // but it still counts as mentioned.
                if (parts.Length > 1 && (parts.Length != 3 || !parts[1].Trim().Equals("q", StringComparison.Ordinal)
                                                         || !TryParseQualityValue(parts[2], out quality)))
                {
                    quality = -1.0;
                }

                if (coding.Equals(ContentCoding.GZip, StringComparison.OrdinalIgnoreCase))
                {
                    gzipQuality = Math.Max(gzipQuality, quality);
                }
                else if (coding.Equals(ContentCoding.Deflate, StringComparison.OrdinalIgnoreCase))
                {
                    deflateQuality = Math.Max(deflateQuality, quality);
                }
                else if (coding.Equals("*", StringComparison.OrdinalIgnoreCase))
                {
                    wildcardQuality = Math.Max(wildcardQuality, quality);
                }
                else if (coding.Equals(ContentCoding.Identity, StringComparison.OrdinalIgnoreCase))
                {
                    identityQuality = Math.Max(identityQuality, quality);
                }
            }

            // A well-formed wildcard, even one with q=0, fills in only the codings still at -2.0.
            // For "gzip;q=0.3, *;q=0.6", gzip stays 0.3 while deflate and identity become 0.6.
            if (wildcardQuality > -1.0)
            {
                if (gzipQuality < -1.0)
                {
                    gzipQuality = wildcardQuality;
                }

                if (deflateQuality < -1.0)
                {
                    deflateQuality = wildcardQuality;
                }

                if (identityQuality < -1.0)
                {
                    identityQuality = wildcardQuality;
                }
            }

            // Only an explicit zero refuses identity; an unmentioned (-2) or malformed (-1)
            // identity still counts as acceptable. For "*;q=0" all three qualities are 0, so the
            // method ends by returning null.
            identityAcceptable = Math.Abs(identityQuality) > 0.0;
            
            if (avoidCompression && identityAcceptable)
            {
                return ContentCoding.Identity;
            }

            // Ties go to gzip, then deflate, ahead of identity. With "gzip;q=0.5, identity;q=0.8"
            // neither compressed coding reaches 0.8, so identity is returned. An unmentioned
            // identity sits at -2 and loses to any positive coding.
            if (gzipQuality > 0.0 && gzipQuality >= deflateQuality && gzipQuality >= identityQuality)
            {
                return ContentCoding.GZip;
            }

            if (deflateQuality > 0.0 && deflateQuality >= identityQuality)
            {
                return ContentCoding.Deflate;
            }

            return !identityAcceptable ? null : ContentCoding.Identity;
        }

        /// <summary>
        /// Accepts only a single digit, or a digit, a dot and up to three more digits: "0.5" and
        /// "1.000" pass, while "10", ".5" and "0.5000" fail. AllowDecimalPoint alone rejects signs,
        /// and values above 1 such as "2.5" are reset to 0 and rejected.
        /// </summary>
        private static bool TryParseQualityValue(string qValueString, out double qValue)
        {
            qValue = 0.0;
            if (qValueString == null)
            {
                return false;
            }

            var trimmed = qValueString.Trim();
            var length = trimmed.Length;
            if (length == 0 || length > 5)
            {
                return false;
            }

            if (length > 1 && trimmed[1] != '.')
            {
                return false;
            }

            if (!double.TryParse(trimmed, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out qValue))
            {
                return false;
            }

            if (Math.Abs(qValue) > 1.0)
            {
                qValue = 0.0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike PreferredEncoding, entries with an invalid tag or a malformed q are dropped
        /// instead of kept with a sentinel, and q=0 entries are kept. An empty or blank header
        /// yields a single ("*", 1.0).
        /// </summary>
        public static List<Tuple<string, double>> PreferredLanguage(string acceptLanguage)
        {
            var list = new List<Tuple<string, double>>();
            if (string.IsNullOrWhiteSpace(acceptLanguage))
            {
                list.Add(new Tuple<string, double>("*", 1.0));
                return list;
            }

            foreach (var entry in acceptLanguage.Split(new[] { ',' }))
            {
                var parts = entry.Split(new[] { ';', '=' });
                var languageTag = parts[0].Trim();
                if (LanguageIsValid(languageTag))
                {
                    double quality = 1.0;
                    if ((parts.Length <= 1 || (parts.Length == 3 && parts[1].Trim().Equals("q", StringComparison.Ordinal)
                                                               && TryParseQualityValue(parts[2], out quality))))
                    {
                        list.Add(new Tuple<string, double>(languageTag, quality));
                    }
                }
            }

            // Sorts the wildcard first, then by ascending quality with ties broken by ordinal tag
            // order, so the most preferred language ends up last. For example, "en;q=0.5, de,
            // *;q=0.1" gives *, en, de.
            list.Sort((a, b) =>
            {
                if (a.Item1.Equals("*", StringComparison.Ordinal) || b.Item1.Equals("*", StringComparison.Ordinal))
                {
                    if (a.Item1.Equals(b.Item1, StringComparison.Ordinal))
                    {
                        return string.CompareOrdinal(a.Item1, b.Item1);
                    }

                    return a.Item1.Equals("*", StringComparison.Ordinal) ? -1 : 1;
                }

                var comparison = a.Item2.CompareTo(b.Item2);
                return comparison == 0 ? string.CompareOrdinal(a.Item1, b.Item1) : comparison;
            });
            return list;
        }

        /// <summary>
        /// A valid tag is "*" or one or more hyphen-separated subtags of 1 to 8 ASCII letters.
        /// "zh-Hant" passes, while "es-419", "en-" and the empty string fail.
        /// </summary>
        private static bool LanguageIsValid(string code)
        {
            if (code.Equals("*", StringComparison.Ordinal))
            {
                return true;
            }

            var subtagLength = 0;
            foreach (var c in code)
            {
                if (c == '-')
                {
                    if (subtagLength == 0 || subtagLength > 8)
                    {
                        return false;
                    }

                    subtagLength = 0;
                }
                else
                {
                    if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z'))
                    {
                        return false;
                    }

                    subtagLength++;
                }
            }

            return subtagLength != 0 && subtagLength <= 8;
        }
    }
}
