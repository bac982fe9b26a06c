using System;
using System.DirectoryServices;
using System.Globalization;
using System.Text.RegularExpressions;
using Garvovex.Sense.UserDirectoryConnector;
using Garvovex.Sense.UserDirectoryConnector.Exceptions;
using Repository.UserDirectoryConnectors.LDAP.Wrappers;

namespace Repository.UserDirectoryConnectors.LDAP
{
    /// <summary>
    /// Holds the bound root entry and the parts of the configured Path. Users are searched under
    /// the DN of Path; the root entry is the naming context (the DN from its first "dc=") so that
    /// groups are found in the whole domain. Constructing one binds the root entry.
    /// </summary>
    public sealed class LDAPRoot : IDisposable
    {
        private const RegexOptions RO = RegexOptions.CultureInvariant | RegexOptions.IgnoreCase;

        /// <summary>
        /// Same pattern as the OpenLDAP connector: $1 is scheme, host and port, $2 the scheme,
        /// $4 the host, $5 ":port" and $7 the DN after the slash.
        /// </summary>
        private const string LDAP_PATTERN =
            @"^\s*" +
            @"((ldap(s)?://)" +
            @"((?:[^:=/\s]*)|(?:\[.*\]))" +
            @"(:[0-9]+)?)" +
            @"(/([^/]*))?" +
            @"\s*$";

        public string UserDirectoryName { get; private set; }
        public string WholePath { get; private set; }
        public string UserSubPath { get; private set; }
        public LDAPNode RootEntry { get; private set; }

        internal static string Correct(string ldapPath)
        {
            return ldapPath.Trim();
        }

        public LDAPRoot(string path, string userDirectoryName, GenericLDAP ldap)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (userDirectoryName == null)
                throw new ArgumentNullException("userDirectoryName");

            if (ldap == null)
                throw new ArgumentNullException("ldap");

            UserDirectoryName = userDirectoryName;
            path = Correct(path);
            WholePath = path;
            UserSubPath = Regex.Replace(path, LDAP_PATTERN, "$7", RO);
            var dcIndex = UserSubPath.IndexOf("dc=", StringComparison.InvariantCultureIgnoreCase);
            var rootPath = Regex.Replace(path, LDAP_PATTERN, "$1", RO) + "/" + (dcIndex < 0 ? UserSubPath : UserSubPath.Substring(dcIndex));
            RootEntry = FindEntry(rootPath, ldap);
        }

        internal static LDAPNode FindEntry(string path, GenericLDAP ldap)
        {
            var userName = (string)ldap.UserName;
            var password = (string)ldap.Password;
            path = Correct(path);
            try
            {
                ValidateUserInput(userName, password);

                // An empty user name binds anonymously; otherwise a simple bind with the given
                // name. An ldaps path is opened as LDAP over SSL.
                var authenticationTypes = string.IsNullOrEmpty(userName) ? AuthenticationTypes.Anonymous : AuthenticationTypes.None;
                if (path.StartsWith("ldaps://", StringComparison.InvariantCultureIgnoreCase))
                {
                    authenticationTypes |= AuthenticationTypes.SecureSocketsLayer;
                    path = "LDAP://" + path.Substring("ldaps://".Length);
                }
                ldap.Log(LogType.Info, "LDAPRoot: binding to " + path);

                var entry = ldap.Instantiator.NewNode(path, string.IsNullOrEmpty(userName) ? null : userName, string.IsNullOrEmpty(userName) ? null : password, authenticationTypes);
                entry.Bind();
                return entry;
            }
            catch (InvalidUserInputException ex)
            {
                ldap.Log(LogType.Error, "User input validation: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                ldap.Log(LogType.Error, "Fetching directoryentry " + path + " failed: " + ex.Message);
                throw new Exception(String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_error_setting_up_connection));
            }
        }

        private static void ValidateUserInput(string username, string password)
        {
            if (!string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
                throw new InvalidUserInputException(Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_blank_password_is_not_allowed);
        }

        public static void ValidateLdapPath(string path, Action<LogType, string> log)
        {
            if (!Regex.IsMatch(path, LDAP_PATTERN, RO))
            {
                log(LogType.Error,
                    String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_bad_path_error, path, LDAP_PATTERN));
                throw new InvalidLdapPathException(String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_invalid_ldap_path, path));
            }
        }

        /// <summary>
        /// Splits an Active Directory path: netbiosname gets the server (host and port, empty when
        /// the path names none), ncName the DN (empty when none) and serverandport the RootDSE path
        /// of that server. Returns the trimmed path.
        /// </summary>
        internal static string ExtractCorrectAdPath(string path, Action<LogType, string> log, out string netbiosname, out string ncName, out string serverandport)
        {
            ValidateLdapPath(path, log);
            path = Correct(path);
            var match = Regex.Match(path, LDAP_PATTERN, RO);
            netbiosname = match.Groups[4].Value + match.Groups[5].Value;
            ncName = match.Groups[7].Value;
            serverandport = match.Groups[2].Value + (string.IsNullOrEmpty(netbiosname) ? "" : netbiosname + "/") + "RootDSE";
            log(LogType.Info, "Active Directory path " + path + ": server '" + netbiosname + "', naming context '" + ncName + "'");
            return path;
        }

        public void Dispose()
        {
            // Clearing the name makes IsOperational false once this is disposed.
            UserDirectoryName = null;
            if (RootEntry != null)
            {
                RootEntry.Dispose();
                RootEntry = null;
            }
        }
    }
}
