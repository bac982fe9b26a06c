using System.Globalization;

namespace Repository.Core.Validation.Common
{
    /// <summary>
    /// Fills the {0}, {1} ... placeholders of a localized validation text (QRS) with the names and
    /// values a validator reports.
    /// </summary>
    public static class LocalizedTextExtensions
    {
        public static string SetParameters(this string text, params object[] parameters)
        {
            return string.Format(CultureInfo.CurrentCulture, text ?? string.Empty, parameters ?? new object[0]);
        }
    }
}
