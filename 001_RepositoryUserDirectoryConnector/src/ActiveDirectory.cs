/*
 * Adapts the generic LDAP connector to a directory that has a global catalog and a partitions
 * container. Users are matched by objectCategory, and the optimized user-then-group query is on by
 * default. The default path comes from the first global catalog entry, when one can be listed.
 * FindRoot derives the directory name from the directory itself instead of from a setting. It
 * reads the configuration naming context from the server root, searches the partitions container,
 * and takes the nETBIOSName of the partition whose nCName matches the domain part of the target's
 * distinguished name; if none matches, it returns no root and the connector stays non-operational.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.UserDirectoryConnectors.LDAP.Support;
using Repository.UserDirectoryConnectors.LDAP.Wrappers;

namespace Repository.UserDirectoryConnectors.LDAP
{
    public class ActiveDirectory : GenericLDAP
    {
        /// <summary>
        /// Scheme prefix of global catalog paths; it is swapped for "LDAP" to turn an enumerated
        /// catalog path into an LDAP path.
        /// </summary>
        private const string GlobalCatalogName = "GC";
        private const string NetBiosName = "nETBIOSName";
        /// <summary>
        /// Attribute of each partition entry that holds its naming context; it is compared with the
        /// lowercased domain part of ncName.
        /// </summary>
        private const string ldapDisplayName = "nCName";

        public ActiveDirectory()
        {
            // Replaces the base setting so that the user type value defaults to "person" instead
            // of "inetOrgPerson".
            NodeTypeUser = new UdcSetting("Attribute value of node type identifying a user",
                                          NodeAttributeCategory,
                                          _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodetypeuser_setting,
                                          false,
                                          SettingType.Text,
                                          "person",
                                          true);

            // With this set, GenerateUserQuery and GenerateGenericQuery emit
            // (objectCategory=person) by default, while IsUser still checks the values of the
            // NodeType attribute.
            UserNodeType = "objectCategory";

             // Replaces the base setting with a default of "true", so SyncUsers runs the user
             // query followed by iterative group resolution unless this is changed.
             UseOptimizedQuery = new UdcSetting("Use optimized query",
                                                AdvancedCategory,
                                                _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_useoptimizedquery_setting,
                                                false,
                                                SettingType.Choice,
                                                "true",
                                                false);

            try
            {
                // Runs after the base constructor, so Path already exists and only its default
                // value changes.
                var PossibleGCNames = Instantiator.NewNode("GC:").Children;
                if (PossibleGCNames.Any())
                {
                    Path.Value = PossibleGCNames[0].Path.Replace(GlobalCatalogName, "LDAP");
                }
            }
            catch (Exception)
            {
                //We don't care if we fail to fetch the GC information. Using GC is just a suggestion for the defaults
            }
        }

        public override string UserDirectoryTypeLocalizedName => Repository.Localization.QRS.repository_userdirectoryconnectors_activedirectory_userdirectorytype;

        /// <summary>
        /// Exposes only the connection and paging settings, so the node attribute settings keep the
        /// defaults set above; no user directory name setting is listed because FindRoot derives
        /// the name.
        /// </summary>
        public override IEnumerable<UdcSetting> GetConfiguration()
        {
            return new List<UdcSetting> {
                Path,
                UserName,
                Password,
                Filter,
                SyncTimeoutInSeconds,
                PageSize
            };
        }

        internal override LDAPRoot FindRoot()
        {
            try
            {
                string netbiosname;
                string ncName;
                // As used below, netbiosname becomes an optional server prefix, ncName may come
                // back empty and is then looked up, and serverandport addresses the entry that
                // supplies configurationNamingContext.
                string resultingpath = LDAPRoot.ExtractCorrectAdPath((string) Path, Log, out netbiosname, out ncName, out var serverandport);
                string domainnetbiosname = null;

                try
                {
                    //Retrieve partition DN.
                    var rootDsNode = LDAPRoot.FindEntry(serverandport, this);

                    var configurationNamingContextPropValue = rootDsNode.Properties["configurationNamingContext"].Value;

                    var configurationNamingContext = configurationNamingContextPropValue.ToString();

                    var netbiospath = "LDAP://";

                    if (!string.IsNullOrEmpty(netbiosname))
                    {
                        netbiospath += netbiosname + "/";
                    }
                    netbiospath += "CN=Partitions," + configurationNamingContext;

                    // When the path yields no ncName, the distinguished name of the entry at
                    // resultingpath supplies it; a directory error there is logged and replaced by
                    // the localized connection-setup error.
                    if (string.IsNullOrEmpty(ncName))
                    {
                        using (var rootEntry = LDAPRoot.FindEntry(resultingpath, this))
                        {
                            try
                            {
                                ncName = rootEntry.Properties["distinguishedName"][0].ToString();
                            }
                            catch (DirectoryServicesCOMException e)
                            {
                                Log(LogType.Error, "Exception while fetching LDAPNode distinguishedName:" + e.Message);
                                throw new Exception(string.Format(CultureInfo.CurrentUICulture, Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_error_setting_up_connection));
                            }
                        }
                        Log(LogType.Info, "Finding nCName: " + ncName);
                    }

                    try
                    {
                        var props = new[] { NetBiosName, ldapDisplayName };
                        Log(LogType.Info, "Looking up node: " + netbiospath);
                        using (var configEntry = LDAPRoot.FindEntry(netbiospath, this))
                        {
                            Log(LogType.Info, "Searching for netbiosname...");
                            // One-level search under the partitions container for entries that
                            // have both objectGUID and nETBIOSName, loading only the two
                            // attributes compared below.
                            using (var searcher = Instantiator.NewSearcher(configEntry, "(&(objectGUID=*)(nETBIOSName=*))", props, SearchScope.OneLevel))
                            {
                                // Keeps the text from the first "dc=" onward, lowercased:
                                // "OU=Staff,DC=Corp,DC=Local" becomes "dc=corp,dc=local". If there
                                // is no "dc=", IndexOf returns -1, Substring throws, and the catch
                                // below reports the setup error.
                                ncName = ncName.Substring(ncName.IndexOf("dc=", StringComparison.InvariantCultureIgnoreCase)).ToLower();
                                foreach (var result in searcher.FindAll())
                                {
                                    var foundnetbiosname = result.Properties[NetBiosName][0].ToString().ToLower();
                                    var returnedncname = result.Properties[ldapDisplayName][0].ToString().ToLower();
                                    Log(LogType.Info, "Search hit: " + result.Path + " with netbiosname " + foundnetbiosname + " and ncname: " + returnedncname);
                                    // Exact comparison after both sides are lowercased; when
                                    // several partitions match, the last one found wins.
                                    if (ncName == returnedncname)
                                    {
                                        Log(LogType.Info, "Setting netbiosname " + foundnetbiosname + " as domain qualifier");
                                        domainnetbiosname = foundnetbiosname;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in the lookup, including a hit that lacks one of the
                        // attributes, is logged with its message and replaced by the localized
                        // connection-setup error.
                        Log(LogType.Error, "Exception while searching for netbiosname: " + e.Message);
                        throw new Exception(string.Format(CultureInfo.CurrentUICulture, Localization.QRS.repository_userdirectoryconnectors_ldap_ldaproot_error_setting_up_connection));
                    }

                    // This is only logged; it is the null result returned below that leaves the
                    // connector non-operational.
                    if (domainnetbiosname == null)
                    {
                        Log(LogType.Error, "No netbiosname found!");
                    }
                }
                catch (Exception e)
                {
                    Log(LogType.Error, "Exception while initializing " + resultingpath + ": " + e.Message);
                    throw;
                }

                // The found netbios name goes where the base FindRoot passes the configured
                // directory name.
                return domainnetbiosname != null ? new LDAPRoot(resultingpath, domainnetbiosname, this) : null;
            }
            catch (Exception exc)
            {
                // A failure is logged twice on the way out, once with the path and once as a setup
                // warning, and is then rethrown to the caller of Setup.
                Log(LogType.Warn, "Setup of ActiveDirectory UDC not successful: " + exc.Message);
                throw;
            }
        }
    }
}
