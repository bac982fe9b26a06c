// Stand-in for the maker's Garvovex.Sense.Common.Util.Utilities.HttpHeaderParser: whether a text is a valid
// HTTP header field name (an RFC 7230 token).
namespace Garvovex.Sense.Common.Util.Utilities
{
    public static class HttpHeaderParser
    {
        private const string TokenSymbols = "!#$%&'*+-.^_`|~";

        public static bool IsFieldNameValid(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
                return false;

            foreach (var c in fieldName)
            {
                if (!(c < 128 && (char.IsLetterOrDigit(c) || TokenSymbols.IndexOf(c) >= 0)))
                    return false;
            }
            return true;
        }
    }
}
