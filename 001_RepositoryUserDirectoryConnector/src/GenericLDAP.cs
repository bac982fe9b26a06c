/*
 * Reads users and groups from an LDAP directory into UdcEntity objects, using settings that a host
 * can list and edit. Setup stores the logger and calls FindRoot, which derived types override;
 * SyncUsers needs the resulting root and throws without it. SyncUsers builds an LDAP filter from
 * the settings and runs it through SearchForEntities below the root entry.
 * ResolveEntitiesReturnNewUnresolvedMemberDns turns each hit into an entity keyed by its
 * distinguished name. With the optimized query on, SyncUsers then keeps querying for groups whose
 * member attribute names entities found in the previous round, until no new ones appear; when the
 * first round returned many entities, it fetches all groups at once instead.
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
    public class GenericLDAP : IUserDirectoryConnector
    {
        /// <summary>
        /// Above this many entities from the first query, SyncUsers replaces the round-by-round
        /// group search with one query for all groups: 51 users trigger the single query, while 50
        /// use member rounds.
        /// </summary>
        private const int CRITICAL_NUMBER_OF_USERS_THRESHOLD = 50;
        /// <summary>
        /// Set only by Setup, from FindRoot; it is null before Setup or when FindRoot returns null,
        /// and SyncUsers refuses to run in that state.
        /// </summary>
        LDAPRoot _ldapRoot;
        private Logger _logger;

        /// <summary>
        /// Drops messages while no logger is set, that is before Setup, so callers need no null
        /// check.
        /// </summary>
        internal void Log(LogType type, string msg)
        {
            if(_logger != null)
            {
                _logger(type, msg);
            }
        }

        internal UdcSetting Filter { get; set; }
        internal UdcSetting NodeAccountName { get; set; }
        internal UdcSetting NodeEmail { get; set; }
        internal UdcSetting NodeFullName { get; set; }
        internal UdcSetting NodeMember { get; set; }
        internal UdcSetting NodeMemberOf { get; set; }
        internal UdcSetting NodeType { get; set; }
        // Queries test this attribute for NodeTypeUser; while unset they test NodeType as configured.
        internal string UserNodeType { get; set; }
        internal UdcSetting NodeTypeGroup { get; set; }
        internal UdcSetting NodeTypeUser { get; set; }
        internal UdcSetting Password { get; set; }
        internal UdcSetting Path { get; set; }
        internal UdcSetting SyncTimeoutInSeconds { get; set; }
        internal UdcSetting PageSize { get; set; }
        internal UdcSetting UserDirectoryNameSetting { get; set; }
        internal UdcSetting UserName { get; set; }
        internal UdcSetting UseOptimizedQuery { get; set; }

        /// <summary>
        /// Category providers for the settings below; each one ignores its culture argument.
        /// </summary>
        internal static Func<CultureInfo, string> ConnectionCategory
        {
            get { return _ => Repository.Localization.QRS.repository_userdirectoryconnectors_conn_category; }
        }
        internal static Func<CultureInfo,string> AdvancedCategory
        {
            get { return _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_adv_category; }
        }
        internal static Func<CultureInfo, string> NodeAttributeCategory
        {
            get { return _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodeattr_category; }
        }

        /// <summary>
        /// Gives every setting its generic default. Derived constructors run after this one and may
        /// overwrite values or whole settings, so anything set here can be replaced before Setup.
        /// </summary>
        public GenericLDAP()
        {
            // Assigned first, because the derived ActiveDirectory constructor uses it to list
            // global catalog entries.
            Instantiator = new LDAPInstantiator();

            Filter = new UdcSetting("LDAP Filter",
                                    AdvancedCategory,
                                    _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_filter_setting,
                                    false,
                                    SettingType.Code,
                                    "",
                                    true);

            NodeAccountName = new UdcSetting("Attribute name of account",
                                             NodeAttributeCategory,
                                             _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attraccount_setting,
                                             false,
                                             SettingType.Text,
                                             "sAMAccountName",
                                             true);

            NodeEmail = new UdcSetting("Attribute name of email",
                                       NodeAttributeCategory,
                                       _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attremail_setting,
                                       false,
                                       SettingType.Text,
                                       "mail",
                                       true);

            NodeFullName = new UdcSetting("Attribute name of display name",
                                          NodeAttributeCategory,
                                          _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrfullname_setting,
                                          false,
                                          SettingType.Text,
                                          "name",
                                          true);

            NodeMember = new UdcSetting("Attribute name of members of node",
                                        NodeAttributeCategory,
                                        _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrmember_setting,
                                        false,
                                        SettingType.Text,
                                        "member",
                                        true);

            NodeMemberOf = new UdcSetting("Attribute name of group membership",
                                          NodeAttributeCategory,
                                          _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrmemberof_setting,
                                          false,
                                          SettingType.Text,
                                          "memberOf",
                                          true);

            NodeType = new UdcSetting("Attribute name of node type",
                                      NodeAttributeCategory,
                                      _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_attrnodetype_setting,
                                      false,
                                      SettingType.Text,
                                      "objectClass",
                                      true);

            NodeTypeGroup = new UdcSetting("Attribute value of node type identifying a group",
                                           NodeAttributeCategory,
                                           _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodetypegroup_setting,
                                           false,
                                           SettingType.Text,
                                           "group",
                                           true);

            // Also read by IsUser to tell users from groups, compared case-insensitively with each
            // node's NodeType values.
            NodeTypeUser = new UdcSetting("Attribute value of node type identifying a user",
                                          NodeAttributeCategory,
                                          _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_nodetypeuser_setting,
                                          false,
                                          SettingType.Text,
                                          "inetOrgPerson",
                                          true);

            Password = new UdcSetting("Password",
                                      ConnectionCategory,
                                      _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_password_setting,
                                      true,
                                      SettingType.Text,
                                      "",
                                      true);

            Path = new UdcSetting("Path",
                                  ConnectionCategory,
                                  _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_path_setting,
                                  false,
                                  SettingType.Text,
                                  "ldap://company.domain.com",
                                  false);

            // Parsed with int.Parse in SearchForEntities and applied as the searcher's client
            // timeout.
            SyncTimeoutInSeconds = new UdcSetting("Synchronization timeout in seconds",
                                                  AdvancedCategory,
                                                  _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_synctimeout_setting,
                                                  false,
                                                  SettingType.Number,
                                                  "240",
                                                  true);

            // Applied to the searcher only when it is not blank.
            PageSize = new UdcSetting("Page size",
                                      AdvancedCategory,
                                      _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_pagesize_setting,
                                      false,
                                      SettingType.Number,
                                      "2000",
                                      true);

            // The base FindRoot passes this to LDAPRoot together with Path; it is also named in
            // the duplicate-entity warning.
            UserDirectoryNameSetting = new UdcSetting("User directory name",
                                                      ConnectionCategory,
                                                      _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_udname_setting,
                                                      false,
                                                      SettingType.Text,
                                                      "",
                                                      false);

            UserName = new UdcSetting("User name",
                                      ConnectionCategory,
                                      _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_username_setting,
                                      false,
                                      SettingType.Text,
                                      "",
                                      true);

            // SyncUsers parses this with bool.Parse, so any value other than "true" or "false"
            // (ignoring case and surrounding spaces) makes synchronization throw.
            UseOptimizedQuery = new UdcSetting("Use optimized query",
                                               AdvancedCategory,
                                               _ => Repository.Localization.QRS.repository_userdirectoryconnectors_ldap_useoptimizedquery_setting,
                                               false,
                                               SettingType.Choice,
                                               "false",
                                               false);

        }

        /// <summary>
        /// Virtual so that it can be overridden to supply other nodes and searchers; every search
        /// in this class and the derived ones goes through it.
        /// </summary>
        protected internal virtual LDAPInstantiator Instantiator { get; private set; }

        /// <summary>
        /// True only when a root exists and it reports a non-empty directory name.
        /// </summary>
        public bool IsOperational
        {
            get { return !string.IsNullOrEmpty(UserDirectoryName); }
        }

        public string UserDirectoryName
        {
            get
            {
                return _ldapRoot != null ? _ldapRoot.UserDirectoryName : null;
            }
        }
        public virtual string UserDirectoryTypeLocalizedName => Repository.Localization.QRS.repository_userdirectoryconnectors_generic_ldap_userdirectorytype;

        /// <summary>
        /// Example: with the optimized query and 30 users found, the next query asks for groups
        /// whose member is any of those 30 DNs. Those groups are new, so the following round asks
        /// for groups that contain them, and so on until a round adds nothing. Without the
        /// optimized query, one generic query returns users and groups together and the loop is
        /// skipped.
        /// </summary>
        public IList<UdcEntity> SyncUsers(params string[] usersToFilterOn)
        {
            if (_ldapRoot == null)
            {
                var errormsg = string.Format(CultureInfo.CurrentUICulture,
                                             Localization.QRS.repository_userdirectoryconnectors_ldap_genericldap_ldap_root_is_null);
                Log(LogType.Error, errormsg);
                throw new NullReferenceException(errormsg);
            }

            var queryUserWithGroupInfo = bool.Parse(UseOptimizedQuery.Value);

            var ldapQuery = queryUserWithGroupInfo
                                ? GenerateUserQuery(usersToFilterOn)
                                : GenerateGenericQuery(usersToFilterOn);

            var resultingEntities = new Dictionary<string, UdcEntity>();
            // The dictionary is shared by every round and holds all entities by ExternalId; each
            // call returns only the ids that it added.
            var allMemberDns = ResolveEntitiesReturnNewUnresolvedMemberDns(ldapQuery, resultingEntities);

            // Decided once, from the size of the first result.
            var fetchAllGroups = resultingEntities.Count > CRITICAL_NUMBER_OF_USERS_THRESHOLD;

            // Ends when a round adds no new entity; ids already stored are never returned again,
            // so cyclic group nesting still ends.
            while (queryUserWithGroupInfo && allMemberDns.Any())
            {
                ldapQuery = GenerateGroupQuery(allMemberDns, fetchAllGroups);
                allMemberDns = ResolveEntitiesReturnNewUnresolvedMemberDns(ldapQuery, resultingEntities);
                // A full group query already covers every group, so one pass suffices and the
                // members it lists are not followed further.
                if (fetchAllGroups)
                {
                    break;
                }
            }

            return resultingEntities.Values.ToList();
        }

        /// <summary>
        /// The returned set doubles as the member values for the next round, so an id appears in it
        /// at most once across all rounds.
        /// </summary>
        HashSet<string> ResolveEntitiesReturnNewUnresolvedMemberDns(string query, IDictionary<string, UdcEntity> resultingEntities)
        {
            var entityMemberDns = new HashSet<string>();

            foreach (var result in SearchForEntities(query))
            {
                try
                {
                    var props = result.Properties;
                    var nodeTypes = GetProps(NodeType, props).ToList();

                    var subPath = _ldapRoot.UserSubPath;
                    // The subtree check applies to users only; groups found anywhere under the
                    // root entry are kept.
                    if (IsUser(nodeTypes))
                    {
                        // If this user isn't in our subtree, skip it
                        if (!result.Path.EndsWith(subPath, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                    }

                    // A missing attribute gives an empty list, so an entity may carry no
                    // membership, member or email attributes.
                    var nodeGroups = GetProps(NodeMemberOf, props);
                    var nodeMembers = GetProps(NodeMember, props);
                    var emails = GetProps(NodeEmail, props);

                    var attrs = new HashSet<UdcAttribute>();
                    AddAttrs(attrs, AttributeType.GroupMembership, nodeGroups);
                    AddAttrs(attrs, AttributeType.Member, nodeMembers);
                    AddAttrs(attrs, AttributeType.Email, emails);

                    var entity = new UdcEntity
                                 {
                                     ExternalId = result.Path.Substring(System.Text.RegularExpressions.Regex.Match(result.Path, @"(?<!\\)/", System.Text.RegularExpressions.RegexOptions.RightToLeft).Groups[0].Index+1).Replace(@"\/", @"/"),
                                     Account = GetProp(NodeAccountName, props),
                                     FullName = GetProp(NodeFullName, props),
                                     Attributes = attrs,
                                     IsUser = IsUser(nodeTypes)
                                 };
                    // The first occurrence wins; a later duplicate is logged and is neither stored
                    // nor returned, so it starts no extra group round.
                    if (resultingEntities.ContainsKey(entity.ExternalId))
                    {
                        Log(LogType.Warn,
                                   "Duplicate entity with userId '" + entity.ExternalId + "' found in UDC '" + (string)UserDirectoryNameSetting + "' skipping this one");
                        continue;
                    }
                    resultingEntities.Add(entity.ExternalId, entity);
                    entityMemberDns.Add(entity.ExternalId);
                }
                catch (Exception e)
                {
                    // A failure on one entry skips only that entry; the rest of the result is
                    // still processed.
                    Log(LogType.Error, "Node initialization exception: " + e.Message);
                    continue;
                }
            }
            return entityMemberDns;

        }

        /// <summary>
        /// Example with objectCategory, person and sAMAccountName, and users "a" and "b":
        /// "(&amp;(objectCategory=person)(|(sAMAccountName=a)(sAMAccountName=b)))". A single user
        /// gets no inner OR, and no users with no Filter give just "(objectCategory=person)".
        /// </summary>
        string GenerateUserQuery(string[] toFilterOn)
        {
            if (string.IsNullOrWhiteSpace(NodeTypeUser))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentUICulture,
                                                                  Localization.QRS.repository_userdirectoryconnectors_ldap_genericldap_user_attribute_is_empty,
                                                                  UserDirectoryName));
            }

            var userTypeExpression = "(" + (UserNodeType ?? NodeType) + "=" + NodeTypeUser + ")";
            var filtering = toFilterOn != null && toFilterOn.Length > 0;
            if (filtering)
            {
                if (toFilterOn.Length > 1)
                {
                    userTypeExpression += "(|";
                }
                // Null ids become empty values, and each id goes through
                // FilterSupport.EscapeFilter before it is inserted.
                userTypeExpression = toFilterOn.Aggregate(userTypeExpression, (current, userId) => current + "(" + NodeAccountName + "=" + FilterSupport.EscapeFilter(userId ?? "") + ")");
                if (toFilterOn.Length > 1)
                {
                    userTypeExpression += ")";
                }
            }
            var queryFilter = (string)Filter;
            // Stripping one outer pair and adding it back keeps the result valid either way:
            // "(a=1)(b=2)" becomes "a=1)(b=2" and is emitted again as "(a=1)(b=2)" inside the AND.
            if (queryFilter.StartsWith("(") && queryFilter.EndsWith(")"))
            {
                //Filter might have parenthesis, need to clean that away
                queryFilter = queryFilter.Substring(1, queryFilter.Length - 2);
            }
            var noFilter = string.IsNullOrWhiteSpace(queryFilter);
            // The AND wrapper is needed as soon as there are two terms: the type term plus user
            // ids, a filter, or both.
            return noFilter && !filtering
                       ? userTypeExpression
                       : "(&" + userTypeExpression + (noFilter ? "" : "(" + queryFilter + ")") + ")";
        }

        /// <summary>
        /// Example with defaults and ids "CN=a,DC=x" and "CN=b,DC=x", shown before escaping:
        /// "(&amp;(objectClass=group)(|(member=CN=a,DC=x)(member=CN=b,DC=x)))". The type attribute
        /// is always NodeType, even where UserNodeType is set.
        /// </summary>
        string GenerateGroupQuery(IEnumerable<string> groupDns, bool fetchAllGroups)
        {
            // Only logs; the query is still built with the empty type value.
            if (string.IsNullOrWhiteSpace(NodeTypeGroup))
            {
                Log(LogType.Warn,
                           "Group type is empty; not doing group resolution for " + UserDirectoryName);
            }

            if (!fetchAllGroups)
            {
                return groupDns.Aggregate(
                    "(&(" + NodeType + "=" + NodeTypeGroup + ")(|",
                    (current, nodeMemberDn) => current + "(" + NodeMember + "=" + FilterSupport.EscapeFilter(nodeMemberDn) + ")") + "))";
            }

            // Else load all groups that define a member attribute.
            return "(" + NodeType + "=" + NodeTypeGroup + ")";
        }

        /// <summary>
        /// Returns users and groups in one OR. With defaults and no filter:
        /// "(|(objectClass=inetOrgPerson)(objectClass=group))". The filter and the user ids narrow
        /// only the user term. Outer parentheses of Filter are stripped and added back.
        /// </summary>
        string GenerateGenericQuery(string[] usersToFilterOn)
        {
            string groupQuery;
            // An empty group type drops the group term, so only users are returned and the outer
            // OR below is not added.
            if (string.IsNullOrWhiteSpace(NodeTypeGroup))
            {
                groupQuery = "";
                Log(LogType.Warn,
                           "Group type is empty; not doing group resolution for " + UserDirectoryName);
            }
            else
            {
                groupQuery = "(" + NodeType + "=" + NodeTypeGroup + ")";
            }
            // Checked after the group warning, so that warning may be logged just before this
            // exception.
            if (string.IsNullOrWhiteSpace(NodeTypeUser))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentUICulture,
                                                                  Localization.QRS.repository_userdirectoryconnectors_ldap_genericldap_user_attribute_is_empty,
                                                                  UserDirectoryName));
            }

            var userTypeExpression = "(" + (UserNodeType ?? NodeType) + "=" + NodeTypeUser + ")";
            var filtering = usersToFilterOn != null && usersToFilterOn.Length > 0;
            if (filtering)
            {
                if (usersToFilterOn.Length > 1)
                {
                    userTypeExpression += "(|";
                }
                userTypeExpression = usersToFilterOn.Aggregate(userTypeExpression, (current, userId) => current + "(" + NodeAccountName + "=" + FilterSupport.EscapeFilter(userId ?? "") + ")");
                if (usersToFilterOn.Length > 1)
                {
                    userTypeExpression += ")";
                }
            }
            var queryFilter = (string)Filter;
            if (queryFilter.StartsWith("(") && queryFilter.EndsWith(")"))
            {
                queryFilter = queryFilter.Substring(1, queryFilter.Length - 2);
            }
            var noFilter = string.IsNullOrWhiteSpace(queryFilter);
            // Example with defaults and user "a":
            // "(&(objectClass=inetOrgPerson)(sAMAccountName=a))(objectClass=group)", which the OR
            // below wraps as
            // "(|(&(objectClass=inetOrgPerson)(sAMAccountName=a))(objectClass=group))".
            var resultingQuery = noFilter && !filtering
                            ? userTypeExpression + groupQuery
                            : "(&" + userTypeExpression + (noFilter ? "" : "(" + queryFilter + ")") + ")" + groupQuery;
            if (!string.IsNullOrEmpty(groupQuery))
            {
                resultingQuery = "(|" + resultingQuery + ")";
            }

            return resultingQuery;
        }

        /// <summary>
        /// Searches the whole subtree below the root entry, so users outside UserSubPath come back
        /// too and are dropped later in ResolveEntitiesReturnNewUnresolvedMemberDns.
        /// </summary>
        IEnumerable<LDAPResult> SearchForEntities(string query)
        {
            Log(LogType.Debug, "query: '" + query + "'");
            Log(LogType.Debug,
                       "search for users from " + _ldapRoot.WholePath +
                       " (subpath is " + _ldapRoot.UserSubPath +
                       ") and groups from " + _ldapRoot.RootEntry.Path);
            IEnumerable<string> props = new List<string>
                                        {
                                            NodeType,
                                            NodeFullName,
                                            NodeEmail,
                                            NodeAccountName,
                                            NodeMemberOf,
                                            NodeMember,
                                        };
            // Leaves out attribute settings that are empty, as memberOf is in one derived
            // configuration, so no empty attribute name is requested.
            props = props.Where(nodeProp => !string.IsNullOrEmpty(nodeProp));
            Log(LogType.Debug, "properties to load for each node: " + string.Join(",", props));
            using (var searcher = Instantiator.NewSearcher(_ldapRoot.RootEntry,
                                                           query,
                                                           props.ToArray(),
                                                           SearchScope.Subtree))
            {
                // A blank page size leaves the searcher's own default; a non-numeric page size or
                // timeout makes int.Parse throw.
                if (!string.IsNullOrWhiteSpace(PageSize))
                {
                    searcher.PageSize = int.Parse(PageSize);
                }
                searcher.ClientTimeout = TimeSpan.FromSeconds(int.Parse(SyncTimeoutInSeconds));
                return searcher.FindAll();
            }
        }

        /// <summary>
        /// Lists every setting in display order; derived types may return fewer, and the settings
        /// they leave out keep their defaults.
        /// </summary>
        public virtual IEnumerable<UdcSetting> GetConfiguration()
        {
            return new List<UdcSetting> {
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
                NodeMember,
                UseOptimizedQuery
            };
        }

        /// <summary>
        /// The logger is stored before FindRoot so that root discovery can log. Exceptions from
        /// FindRoot reach the caller, and a null root makes this return false.
        /// </summary>
        public bool Setup(Logger logger)
        {
            _logger = logger;

            _ldapRoot = FindRoot();

            return IsOperational;
        }

        /// <summary>
        /// Does nothing when no root was found.
        /// </summary>
        public void Dispose()
        {
            if (_ldapRoot != null)
            {
                _ldapRoot.Dispose();
            }
        }

        /// <summary>
        /// Case-insensitive, so a node type of "Person" matches a NodeTypeUser of "person".
        /// </summary>
        bool IsUser(IList<string> nodeTypes)
        {
            return nodeTypes.Contains((string)NodeTypeUser, StringComparer.InvariantCultureIgnoreCase);
        }

        static void AddAttrs(HashSet<UdcAttribute> attrs, AttributeType attributeType, IList<string> propVals)
        {
            foreach (var attr in propVals)
            {
                attrs.Add(new UdcAttribute(attributeType, attr));
            }
        }

        /// <summary>
        /// Gives the first value, or an empty string when the attribute is missing or has no
        /// values.
        /// </summary>
        static string GetProp(string propName, LDAPResultProperties props)
        {
            var propVals = GetProps(propName, props);

            return propVals == null || !propVals.Any() ? "" : propVals.First();
        }

        /// <summary>
        /// Shared empty sequence that GetProps returns for attributes without values.
        /// </summary>
        static readonly IEnumerable<string> MT = Enumerable.Empty<string>();

        /// <summary>
        /// Null props, an absent attribute or an attribute with no values all yield an empty list;
        /// each value is turned into text with ToString.
        /// </summary>
        static IList<string> GetProps(string propName, LDAPResultProperties props)
        {
            return (props != null && props.Contains(propName) && props[propName].Count > 0
                        ? props[propName].OfType<object>().Select(o => o.ToString())
                        : MT).ToList();
        }
        /// <summary>
        /// Validates Path, logging through Log, and names the root after the configured directory
        /// name; derived types may replace this with their own discovery.
        /// </summary>
        internal virtual LDAPRoot FindRoot()
        {
            LDAPRoot.ValidateLdapPath((string)Path, Log);
            return new LDAPRoot((string)Path, (string)UserDirectoryNameSetting, this);
        }
    }
}
