namespace Repository.Communication.StaticContent
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Parses Accept-Encoding and Accept-Language request headers into a content coding and an
    /// ordered language list.
    /// </summary>
    public static class EncodingHelper
    {
        public static string PreferredEncoding(string acceptEncoding, bool avoidCompression)
        {
            if (string.IsNullOrWhiteSpace(acceptEncoding))
            {
                return ContentCoding.Identity;
            }

            // Each weight starts at -2, meaning "not mentioned"; -1 marks an entry with a
            // malformed parameter, and 0 to 1 are real q-values.
            double num = -2.0;
            double num2 = -2.0;
            double num3 = -2.0;
            double num4 = -2.0;
            bool flag;

            foreach (var text in acceptEncoding.Split(new[] { ',' }))
            {
                var array = text.Split(new[] { ';', '=' });
                var text2 = array[0].Trim();
                var num5 = 1.0;
                // Any parameter other than a single well-formed "q=value" turns the entry's weight
                // into -1. For example, "gzip;level=5" yields -1, not 1.
                if (array.Length > 1 && (array.Length != 3 || !array[1].Trim().Equals("q", StringComparison.Ordinal)
                                                         || !TryParseQualityValue(array[2], out num5)))
                {
                    num5 = -1.0;
                }

                if (text2.Equals(ContentCoding.GZip, StringComparison.OrdinalIgnoreCase))
                {
                    // A coding listed twice keeps its highest weight, so "gzip;q=0, gzip" ends at
                    // 1.
                    num2 = Math.Max(num2, num5);
                }
                else if (text2.Equals(ContentCoding.Deflate, StringComparison.OrdinalIgnoreCase))
                {
                    num3 = Math.Max(num3, num5);
                }
                else if (text2.Equals("*", StringComparison.OrdinalIgnoreCase))
                {
                    num4 = Math.Max(num4, num5);
                }
                else if (text2.Equals(ContentCoding.Identity, StringComparison.OrdinalIgnoreCase))
                {
                    num = Math.Max(num, num5);
                }
            }

            // The wildcard only fills codings the header never named (still -2), so "gzip;q=0, *"
            // keeps gzip refused.
            if (num4 > -1.0)
            {
                if (num2 < -1.0)
                {
                    num2 = num4;
                }

                if (num3 < -1.0)
                {
                    num3 = num4;
                }

                if (num < -1.0)
                {
                    num = num4;
                }
            }

            // Identity counts as acceptable when its weight is non-zero. An unnamed or malformed
            // identity (-2 or -1) also passes this check.
            flag = Math.Abs(num) > 0.0;
            
            if (avoidCompression && flag)
            {
                return ContentCoding.Identity;
            }

            // Ties go to gzip, then deflate, before identity. For example, "gzip;q=0.5,
            // deflate;q=0.5" returns gzip.
            if (num2 > 0.0 && num2 >= num3 && num2 >= num)
            {
                return ContentCoding.GZip;
            }

            if (num3 > 0.0 && num3 >= num)
            {
                return ContentCoding.Deflate;
            }

            // Null means no coding is acceptable, as when the header is "identity;q=0" with
            // nothing else usable.
            return !flag ? null : ContentCoding.Identity;
        }

        private static bool TryParseQualityValue(string qValueString, out double qValue)
        {
            qValue = 0.0;
            if (qValueString == null)
            {
                return false;
            }

            var text = qValueString.Trim();
            var length = text.Length;
            // A q-value has at most five characters with the point second, as in "0.123" or
            // "1.000". Forms like "10" or ".5" are rejected.
            if (length == 0 || length > 5)
            {
                return false;
            }

            if (length > 1 && text[1] != '.')
            {
                return false;
            }

            if (!double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out qValue))
            {
                return false;
            }

            // The parse can still produce values such as 1.5 or 9.9, so anything above 1 is
            // rejected here.
            if (Math.Abs(qValue) > 1.0)
            {
                qValue = 0.0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns (tag, q) pairs. An empty header yields a single ("*", 1.0) entry. Malformed tags
        /// and entries with a bad q are dropped.
        /// </summary>
        public static List<Tuple<string, double>> PreferredLanguage(string acceptLanguage)
        {
            var list = new List<Tuple<string, double>>();
            if (string.IsNullOrWhiteSpace(acceptLanguage))
            {
                list.Add(new Tuple<string, double>("*", 1.0));
                return list;
            }

            foreach (var text in acceptLanguage.Split(new[] { ',' }))
            {
                var array = text.Split(new[] { ';', '=' });
                var text2 = array[0].Trim();
                if (LanguageIsValid(text2))
                {
                    double num = 1.0;
                    if ((array.Length <= 1 || (array.Length == 3 && array[1].Trim().Equals("q", StringComparison.Ordinal)
                                                               && TryParseQualityValue(array[2], out num))))
                    {
                        list.Add(new Tuple<string, double>(text2, num));
                    }
                }
            }

            // The sort is ascending: "*" comes first, then lower q before higher, with ties broken
            // by ordinal tag. For example, "en;q=0.5, fr, *" gives *, en, fr.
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

                var num2 = a.Item2.CompareTo(b.Item2);
                return num2 == 0 ? string.CompareOrdinal(a.Item1, b.Item1) : num2;
            });
            return list;
        }

        /// <summary>
        /// Accepts "*" or hyphen-separated runs of 1 to 8 ASCII letters. "en-US" passes; "en--US",
        /// "x-" and "zh-123" fail.
        /// </summary>
        private static bool LanguageIsValid(string code)
        {
            if (code.Equals("*", StringComparison.Ordinal))
            {
                return true;
            }

            var num = 0;
            foreach (var c in code)
            {
                if (c == '-')
                {
                    if (num == 0 || num > 8)
                    {
                        return false;
                    }

                    num = 0;
                }
                else
                {
                    if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z'))
                    {
                        return false;
                    }

                    num++;
                }
            }

            return num != 0 && num <= 8;
        }
    }
}
