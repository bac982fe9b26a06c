/*
 * Connects to a generic LDAP server and turns its entries into users and groups for the user
 * directory framework. Each setting is a UdcSetting with a default; together they give the
 * connection data and the attribute names and values that identify accounts, emails, names,
 * memberships, users and groups. Setup must run first: it stores the logger and builds an LDAPRoot
 * from Path and the directory name, which validates the path and binds. SyncUsers then builds one
 * filter from the settings, searches the root's user base, and converts each entry into a
 * UdcEntity. Dispose releases the connection.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Globalization;
using System.Linq;
using System.Text;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.UserDirectoryConnectors.OpenLDAP.Wrappers;

namespace Repository.UserDirectoryConnectors.OpenLDAP
{

    public class OpenLDAP : IUserDirectoryConnector
    {
        /// <summary>
        /// Shared empty sequence that GetProps returns for missing attributes.
        /// </summary>
        private static readonly IEnumerable<string> _mt = Enumerable.Empty<string>();
        private LDAPRoot _ldapRoot;
        /// <summary>
        /// Set by Setup; Log drops every message while it is null.
        /// </summary>
        private Logger _logger;

        public OpenLDAP()
        {
            Instantiator = new LDAPInstantiator();
        }

        /// <summary>
        /// Set once in the constructor; being virtual, a subclass can supply another factory for
        /// the nodes that LDAPRoot.FindEntry creates.
        /// </summary>
        protected internal virtual LDAPInstantiator Instantiator
        {
            get;
            private set;
        }

        internal void Log(LogType type, string msg)
        {
            if (_logger != null)
                _logger(type, msg);
        }

        /// <summary>
        /// Each category function ignores its culture argument and returns the localized resource
        /// string.
        /// </summary>
        private static Func<CultureInfo, string> ConnectionCategory
            => _ => Repository.Localization.QRS.repository_userdirectoryconnectors_conn_category;
        
        private static Func<CultureInfo, string> AdvancedCategory
            => _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_adv_category;

        private static Func<CultureInfo, string> NodeAttributeCategory
            => _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodeattr_category;

        /// <summary>
        /// GenerateQuery strips one pair of outer parentheses and then adds its own, so
        /// "!objectClass=computer" and "(!objectClass=computer)" yield the same query.
        /// </summary>
        internal readonly UdcSetting Filter = new UdcSetting(
            name: "LDAP Filter",
            category: AdvancedCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_filter_setting,
            Value: "!objectClass=computer");

        /// <summary>
        /// Read into each entity's Account and compared with each user id in the filter.
        /// </summary>
        private readonly UdcSetting NodeAccountName = new UdcSetting(
            name: "Attribute name of account",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attraccount_setting,
            Value: "sAMAccountName");

        private readonly UdcSetting NodeEmail = new UdcSetting(
            name: "Attribute name of email",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attremail_setting,
            Value: "mail");

        private readonly UdcSetting NodeFullName = new UdcSetting(
            name: "Attribute name of display name",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrfullname_setting,
            Value: "name");

        /// <summary>
        /// Values of this attribute and of NodeMemberOf become Member and Group attributes on each
        /// entity.
        /// </summary>
        private readonly UdcSetting NodeMember = new UdcSetting(
            name: "Attribute name of members of node",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrmember_setting,
            Value: "member");

        private readonly UdcSetting NodeMemberOf = new UdcSetting(
            name: "Attribute name of group membership",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrmemberof_setting,
            Value: "memberof");

        /// <summary>
        /// Its values are compared with NodeTypeUser and NodeTypeGroup, both in the filter and in
        /// IsUser.
        /// </summary>
        private readonly UdcSetting NodeType = new UdcSetting(
            name: "Attribute name of node type",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrnodetype_setting,
            Value: "objectClass");

        private readonly UdcSetting NodeTypeGroup = new UdcSetting(
            name: "Attribute value of node type identifying a group",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodetypegroup_setting,
            Value: "group");

        private readonly UdcSetting NodeTypeUser = new UdcSetting(
            name: "Attribute value of node type identifying a user",
            category: NodeAttributeCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodetypeuser_setting,
            Value: "user");

        /// <summary>
        /// Read by LDAPRoot.FindEntry; it must be non-empty whenever UserName is set.
        /// </summary>
        internal readonly UdcSetting Password = new UdcSetting(
            name: "Password",
            category: ConnectionCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_password_setting,
            isPassword: true);

        /// <summary>
        /// Must match LDAPRoot's pattern; there it is split into the server root and the user
        /// search base.
        /// </summary>
        internal readonly UdcSetting Path = new UdcSetting(
            name: "Path",
            category: ConnectionCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_path_setting,
            Value: "ldap://company.domain.com");

        internal readonly UdcSetting SyncTimeoutInSeconds = new UdcSetting(
            name: "Synchronization timeout in seconds",
            category: AdvancedCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_synctimeout_setting,
            settingType: SettingType.Number,
            Value: "240");

        internal readonly UdcSetting PageSize = new UdcSetting(
            name: "Page size",
            category: AdvancedCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_pagesize_setting,
            settingType: SettingType.Number,
            Value: "2000");

        internal readonly UdcSetting UserDirectoryNameSetting = new UdcSetting(
            name: "User directory name",
            category: ConnectionCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_udname_setting);

        /// <summary>
        /// An empty value means an anonymous bind.
        /// </summary>
        internal readonly UdcSetting UserName = new UdcSetting(
            name: "User name",
            category: ConnectionCategory,
            label: _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_username_setting);

        /// <summary>
        /// False before Setup, when the directory name setting is empty, and after Dispose, which
        /// clears the name on the root.
        /// </summary>
        public bool IsOperational => !string.IsNullOrEmpty(UserDirectoryName);

        public string UserDirectoryName
        {
            get
            {
                if (_ldapRoot != null)
                    return _ldapRoot.UserDirectoryName;
                return null;
            }
        }

        public string UserDirectoryTypeLocalizedName
        {
            get { return Repository.Localization.QRS.repository_userdirectoryconnectors_open_ldap_userdirectorytype; }
        }

        public IList<UdcEntity> SyncUsers(params string[] usersToFilterOn)
        {
            // Without a root from Setup, the error is logged and thrown as a
            // NullReferenceException with a localized message.
            if (_ldapRoot == null)
            {
                var msg = String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_genericldap_ldap_root_is_null);
                Log(LogType.Error, msg);
                throw new NullReferenceException(msg);
            }

            var query = GenerateQuery(usersToFilterOn);
            Log(LogType.Info, "query: '" + query + "'");

            Log(LogType.Info, "search for users from " + _ldapRoot.WholePath
                              + " (subpath is " + _ldapRoot.UserSubPath + ") and groups from " + _ldapRoot.RootPath);

            // The settings convert to their string values here: the attribute names the server
            // should return for each entry.
            IEnumerable<string> propsToLoad = new List<string>
            {
                NodeType,
                NodeFullName,
                NodeEmail,
                NodeAccountName,
                NodeMemberOf,
                NodeMember
            };

            // Blank attribute names are dropped, so clearing NodeMember, for example, requests
            // only the other five.
            propsToLoad = propsToLoad.Where(nodeProp => !string.IsNullOrEmpty(nodeProp));

            Log(LogType.Info, "properties to load for each node: " + string.Join(",", propsToLoad));

            var results = new List<UdcEntity>();

            // One search over the whole subtree below UserSubPath; RootPath appears here only in
            // the log.
            var searchResults = _ldapRoot.SearchRequest(_ldapRoot.UserSubPath,
                query,
                SearchScope.Subtree,
                propsToLoad.ToArray());

            foreach (var result in searchResults)
            {
                // Each entry is converted on its own; an exception is logged and that entry
                // skipped, so one malformed node does not abort the sync.
                try
                {
                    var props = result.Properties;

                    var nodeTypes = GetProps(NodeType, props).ToList();

                    var attributes = new HashSet<UdcAttribute>();
                    AddAttrs(attributes, AttributeType.Property, NodeEmail, props);
                    AddAttrs(attributes, AttributeType.Group, NodeMemberOf, props);
                    AddAttrs(attributes, AttributeType.Member, NodeMember, props);

                    // ExternalId is the entry's distinguished name; a missing account or name
                    // attribute becomes "" through GetProp.
                    var entity = new UdcEntity
                    {
                        ExternalId = result.DistinguishedName,
                        Account = GetProp(NodeAccountName, props),
                        FullName = GetProp(NodeFullName, props),
                        Attributes = attributes,
                        IsUser = IsUser(nodeTypes)
                    };

                    results.Add(entity);
                }
                catch (Exception ex)
                {
                    Log(LogType.Error, "Node initialization exception: " + ex.Message);
                }
            }

            return results;
        }

        /// <summary>
        /// Exact, case-sensitive match of the NodeTypeUser value among the node-type values:
        /// ["top","person","user"] with the default "user" gives true.
        /// </summary>
        private bool IsUser(IList<string> nodeTypes)
        {
            return nodeTypes.Contains(NodeTypeUser);
        }

        /// <summary>
        /// With the defaults and no user ids, the base is "(objectClass=user)" and the group clause
        /// is "(objectClass=group)". The result is
        /// "(|(&amp;(objectClass=user)(!objectClass=computer))(objectClass=group))". Groups thus
        /// match regardless of the admin filter and of any user ids.
        /// </summary>
        private string GenerateQuery(string[] usersToFilterOn)
        {
            string typeGroup;
            // A blank group type drops both the group clause and the outer OR, and logs a warning.
            if (string.IsNullOrWhiteSpace(NodeTypeGroup))
            {
                //if group type is empty, skip requests for groups
                typeGroup = "";
                Log(LogType.Warn,
                    $"Group type is empty; not doing group resolution for {UserDirectoryName}");
            }
            else
            {
                typeGroup = $"({(string)NodeType}={(string)NodeTypeGroup})";
            }

            // A blank user type leaves no way to select users, so the query is refused.
            if (string.IsNullOrWhiteSpace(NodeTypeUser))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentUICulture, Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_genericldap_user_attribute_is_empty, UserDirectoryName));
            }

            var baseFilter = $"({(string)NodeType}={(string)NodeTypeUser})";

            // Ids ["a","b"] append "(|(sAMAccountName=a)(sAMAccountName=b))" to the base, while a
            // single id appends "(sAMAccountName=a)" with no OR. A null or empty array leaves the
            // base as it is.
            if (usersToFilterOn != null && usersToFilterOn.Length > 0)
            {
                if (usersToFilterOn.Length > 1)
                    baseFilter += "(|";
                // Only the user ids are escaped. The admin filter (less its outer parentheses) and
                // the attribute names go into the filter as typed.
                baseFilter = usersToFilterOn.Aggregate(baseFilter,
                    (current, userId) => current + $"({(string)NodeAccountName}={EscapeFilterValue(userId)})");
                if (usersToFilterOn.Length > 1)
                    baseFilter += ")";
            }

            string filter;
            var queryFilter = (string)Filter;
            if (queryFilter.StartsWith("(") && queryFilter.EndsWith(")"))
                queryFilter = queryFilter.Substring(1, queryFilter.Length - 2);

            if (string.IsNullOrWhiteSpace(queryFilter))
            {
                filter = baseFilter + typeGroup;
            }
            else
            {
                filter = $"(&{baseFilter}({queryFilter})){typeGroup}";
            }

            // The outer OR joins the user part with the group clause.
            if (!string.IsNullOrEmpty(typeGroup))
            {
                return $"(|{filter})";
            }

            return filter;
        }

        /// <summary>
        /// Replaces backslash, '*', '(', ')' and NUL with a backslash and two hex digits, so "a*(b"
        /// becomes "a\2a\28b". Null or empty input is returned as is.
        /// </summary>
        private static string EscapeFilterValue(string value)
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

        /// <summary>
        /// A new list on each call, but it holds this connector's own setting instances in the
        /// order shown.
        /// </summary>
        public virtual IEnumerable<UdcSetting> GetConfiguration()
        {
            return new List<UdcSetting>
            {
                UserDirectoryNameSetting,
                Path,
                UserName,
                Password,
                Filter,
                SyncTimeoutInSeconds,
                PageSize,
                NodeType,
                NodeTypeUser,
                NodeTypeGroup,
                NodeAccountName,
                NodeEmail,
                NodeFullName,
                NodeMemberOf,
                NodeMember
            };
        }

        /// <summary>
        /// Errors from path validation or binding in FindRoot propagate out of Setup. False comes
        /// back only when the bound root's directory name is empty.
        /// </summary>
        public bool Setup(Logger logger)
        {
            _logger = logger;

            _ldapRoot = FindRoot();
            return IsOperational;
        }

        public void Dispose()
        {
            // The disposed root stays referenced, so UserDirectoryName then returns null.
            if (_ldapRoot != null)
                _ldapRoot.Dispose();
        }

        /// <summary>
        /// Each value of the named attribute becomes one UdcAttribute of the given type; a missing
        /// attribute adds nothing.
        /// </summary>
        private static void AddAttrs(HashSet<UdcAttribute> attrs, AttributeType attributeType, string adPropName,
            LDAPResultProperties adProps)
        {
            var groupEntries = from adProp in GetProps(adPropName, adProps)
                select new UdcAttribute(attributeType, adProp);

            foreach (var attr in groupEntries)
            {
                attrs.Add(attr);
            }
        }

        /// <summary>
        /// The first value, or "" when there is none.
        /// </summary>
        private static string GetProp(string propName, LDAPResultProperties props)
        {
            var v = GetProps(propName, props);
            return v == null || !v.Any() ? "" : v.First();
        }

        private static IEnumerable<string> GetProps(string propName, LDAPResultProperties props)
        {
            // Empty when props is null, the attribute is absent or it has no values; otherwise
            // each value's ToString.
            return props != null && props.Contains(propName) && props[propName].Count > 0
                ? props[propName].OfType<object>().Select(o => o.ToString())
                : _mt;
        }

        /// <summary>
        /// Path is validated first, so a malformed path fails with InvalidLdapPathException before
        /// any connection attempt.
        /// </summary>
        internal virtual LDAPRoot FindRoot()
        {
            LDAPRoot.ValidateLdapPath(Path, Log);
            return new LDAPRoot(Path, UserDirectoryNameSetting, this);
        }
    }
}
