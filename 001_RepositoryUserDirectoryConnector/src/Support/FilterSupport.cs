using System.Text;

namespace Repository.UserDirectoryConnectors.LDAP.Support
{
    public static class FilterSupport
    {
        /// <summary>
        /// Replaces each character that has a special meaning in an LDAP filter with a backslash
        /// and two hex digits, as the OpenLDAP connector does. For example, a*b becomes a\2ab.
        /// Null and empty strings come back unchanged.
        /// </summary>
        public static string EscapeFilter(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var escaped = new StringBuilder();
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
