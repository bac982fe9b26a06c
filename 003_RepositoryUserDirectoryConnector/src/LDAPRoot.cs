/*
 * Splits a configured LDAP path into a server root and a user search base. It binds one connection
 * to that server and runs searches over it. The constructor trims the path, derives RootPath and
 * UserSubPath from LDAP_PATTERN, and then calls FindEntry. FindEntry picks the port, credentials
 * and auth type and binds through the connector's Instantiator. The bound node stays in _entry for
 * every later SearchRequest until Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Garvovex.Sense.UserDirectoryConnector;
using Garvovex.Sense.UserDirectoryConnector.Exceptions;
using Repository.UserDirectoryConnectors.OpenLDAP.Wrappers;

namespace Repository.UserDirectoryConnectors.OpenLDAP
{
    public sealed class LDAPRoot : IDisposable
    {
        private const RegexOptions RO = RegexOptions.CultureInvariant | RegexOptions.IgnoreCase;
        /// <summary>
        /// Bound node from FindEntry; it is null only after Dispose.
        /// </summary>
        private LDAPNode _entry;

        private const string LDAP_PATTERN =
            @"^\s*" +
            @"((ldap(s)?://)" +
            @"((?:[^:=/\s]*)|(?:\[.*\]))" +
            @"(:[0-9]+)?)" +
            @"(/([^/]*))?" +
            @"\s*$";

        public string UserDirectoryName { get; private set; }
        public string WholePath { get; private set; }
        /// <summary>
        /// Search base for users; it is empty when the path has no slash part.
        /// </summary>
        public string UserSubPath { get; private set; }
        /// <summary>
        /// Scheme, host and port only; this is what the connection is opened against.
        /// </summary>
        public string RootPath { get; private set; }

        internal static string Correct(string ldapPath)
        {
            return ldapPath.Trim();
        }

        public LDAPRoot(string path, string userDirectoryName, OpenLDAP ldap)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (userDirectoryName == null)
                throw new ArgumentNullException("userDirectoryName");

            if (ldap == null)
                throw new ArgumentNullException("ldap");

            UserDirectoryName = userDirectoryName;
            path = path.Trim();
            WholePath = path;
            // If the path does not match, Regex.Replace returns it unchanged, so both properties
            // would hold the whole path; an unmatched group 7 substitutes as empty.
            UserSubPath = Regex.Replace(path, LDAP_PATTERN, "$7", RO);
            RootPath = Regex.Replace(path, LDAP_PATTERN, "$1", RO);
            // Binding happens inside the constructor, so a rejected server or credentials make
            // construction itself throw.
            _entry = FindEntry(RootPath, ldap);
        }

        /// <summary>
        /// An empty user name selects an anonymous bind with empty credentials; otherwise the bind
        /// uses basic auth with the user name and password settings.
        /// </summary>
        internal static LDAPNode FindEntry(string path, OpenLDAP ldap)
        {
            var userName = (string) ldap.UserName;
            var password = (string) ldap.Password;
            path = Correct(path);
            try
            {
                ValidateUserInput(userName, password);

                bool isAnonymous = string.IsNullOrEmpty(userName);
                bool isSecure = path.StartsWith("ldaps://", StringComparison.InvariantCultureIgnoreCase);

                AuthType authType = isAnonymous ? AuthType.Anonymous : AuthType.Basic;

                Match m = Regex.Match(path, LDAP_PATTERN, RO);
                int port;
                if (m.Groups[5].Success)
                {
                    port = Int32.Parse(m.Groups[5].Value.TrimStart(':'));
                }
                else
                {
                    // no port specification final segment means we need to add the default one 
                    port = isSecure ? 636 : 389;
                }
                // The path is parsed again only to get the bare host name, because
                // LdapDirectoryIdentifier takes host and port separately.
                var uri = new UriBuilder(path).Uri;
                string pathNoPort = uri.DnsSafeHost;
                ldap.Log(LogType.Info,
                    $"LDAPRoot: resulting root path: {pathNoPort} with port: {port}");

                LDAPNode connection =
                    ldap.Instantiator.NewNode(pathNoPort, port, isAnonymous ? new NetworkCredential() : new NetworkCredential(userName, password), authType);

                connection.Bind();
                return connection;
            }
            catch (InvalidUserInputException ex)
            {
                // Validation errors are logged and rethrown unchanged, so the caller still sees
                // InvalidUserInputException.
                ldap.Log(LogType.Error, "User input validation: " + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, bind errors included, is logged with the path and original
                // message, then replaced by an Exception carrying only the localized setup
                // message.
                ldap.Log(LogType.Error, "Fetching directoryentry " + path + " failed: " + ex.Message);
                throw new Exception(String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_error_setting_up_connection));
            }
        }

        /// <summary>
        /// Only a user name without a password is rejected; an empty user name passes whatever the
        /// password and leads to an anonymous bind.
        /// </summary>
        private static void ValidateUserInput(string username, string password)
        {
            if (!string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
                throw new InvalidUserInputException(Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_blank_password_is_not_allowed);
        }

        public static void ValidateLdapPath(string path, Action<LogType, string> log)
        {
            // The log line carries both the path and the pattern, so it shows the expected format;
            // the exception carries only the path.
            if (!Regex.IsMatch(path, LDAP_PATTERN, RO))
            {
                log(LogType.Error,
                    String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_bad_path_error, path, LDAP_PATTERN));
                throw new InvalidLdapPathException(String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_invalid_ldap_path, path));
            }
        }

        /// <summary>
        /// Sends one search through the bound node and wraps each returned entry in LDAPResult; a
        /// null response yields an empty list. It must not be called after Dispose, which clears
        /// _entry.
        /// </summary>
        public List<LDAPResult> SearchRequest(string searchRootDn, string ldapFilter, SearchScope searchScope,
            string[] propertiesToLoad)
        {
            var searchRequest = new SearchRequest(searchRootDn,
                ldapFilter,
                searchScope, propertiesToLoad);

            var results = (SearchResponse)_entry.SendRequest(searchRequest);
            var page = new List<LDAPResult>();

            if (results != null)
                page.AddRange(results.Entries.Cast<SearchResultEntry>().Select(entry => new LDAPResult(entry)));

            return page;
        }

        public void Dispose()
        {
            // Clearing the name makes OpenLDAP.IsOperational report false afterwards; nulling
            // _entry makes a second Dispose do nothing.
            UserDirectoryName = null;
            if (_entry != null)
            {
                _entry.Dispose();
                _entry = null;
            }
        }
    }
}
