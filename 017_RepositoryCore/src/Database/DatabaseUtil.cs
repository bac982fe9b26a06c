/*
 * String helpers for SQL text: quoting and unquoting identifiers and replacing @-named
 * placeholders.
 */
namespace Repository.Core.Database
{
  using System;
  using System.Text.RegularExpressions;

  internal static class DatabaseUtil
  {
    public static string Quote(this string name)
    {
      // Surrounding quotes are trimmed first, so an input that is already quoted is not quoted
      // twice; null becomes two quote characters.
      return $"\"{name?.Trim('\"')}\"";
    }

    public static string Unquote(this string name)
    {
      return name?.Replace("\"", string.Empty) ?? string.Empty;
    }

    public static string Substitute(this string query, string identifier, string value)
    {
      if (string.IsNullOrEmpty(identifier))
      {
        throw new ArgumentException("Cannot be null or empty", nameof(identifier));
      }
      return query == null
        ? null
        : Regex.Replace(query, "@" + identifier.TrimStart('@'), value ?? string.Empty, RegexOptions.IgnoreCase);
    }
  }
}
