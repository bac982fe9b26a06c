using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.UserDirectoryConnector;
using Garvovex.Sense.UserDirectoryConnector.Exceptions;
using Repository.UserDirectoryConnectors.LDAP;
using Xunit;

namespace UserDirectoryConnectors.Tests
{
    public class LdapConnectorTests : IClassFixture<LdapServer>
    {
        /// <summary>
        /// Distinguished names as the fixture's entries carry them, used as the ExternalId keys.
        /// The staff group sits outside the people unit.
        /// </summary>
        private const string People = "ou=people,dc=example,dc=com";
        private const string Alice = "uid=alice," + People;
        private const string Bob = "uid=bob," + People;
        private const string Staff = "cn=staff,dc=example,dc=com";
        private readonly LdapServer _server;

        public LdapConnectorTests(LdapServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Looks up each setting by its IdName and sets its Value, with names and values
        /// alternating, so ("Path", p, "Password", x) sets two settings. A name the connector does
        /// not have throws KeyNotFoundException, and an odd count throws IndexOutOfRangeException.
        /// The values take effect only if GetConfiguration returns the connector's own setting
        /// objects.
        /// </summary>
        internal static T Configure<T>(T udc, params string[] namesAndValues) where T : IUserDirectoryConnector
        {
            var settings = udc.GetConfiguration().ToDictionary(s => s.IdName);
            for (var i = 0; i < namesAndValues.Length; i += 2)
                settings[namesAndValues[i]].Value = namesAndValues[i + 1];
            return udc;
        }

        /// <summary>
        /// The callback handed to Setup. It discards every message.
        /// </summary>
        internal static void Log(LogType type, string message)
        {
        }

        /// <summary>
        /// The ids of one attribute type, sorted so that comparing them with a fixed array does not
        /// depend on the order the server returns.
        /// </summary>
        private static IEnumerable<string> Values(UdcEntity entity, AttributeType type)
        {
            return entity.Attributes.Where(a => a.TypeAsEnum == type).Select(a => a.Id).OrderBy(id => id);
        }

        [Fact]
        public void ApacheDs_SyncUsers_ReturnsUsersOfPathAndGroupsOfDomain()
        {
            var udc = Configure(new ApacheDs(), "User directory name", "EXAMPLE",
                "Path", $"ldap://127.0.0.1:{_server.Port}/{People}", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword);

            Assert.True(udc.GetConfiguration().Single(s => s.IdName == "Password").Secret);
            Assert.True(udc.Setup(Log));
            Assert.Equal("EXAMPLE", udc.UserDirectoryName);
            // ToDictionary throws on a repeated external id, so an entity returned twice fails the
            // test.
            var entities = udc.SyncUsers().ToDictionary(e => e.ExternalId);

            // The path names only the people unit, yet the staff group outside it comes back too,
            // alongside the users found under the path.
            Assert.Equal(new[] { Staff, Alice, Bob }.OrderBy(x => x), entities.Keys.OrderBy(x => x));
            Assert.Equal("alice", entities[Alice].Account);
            Assert.Equal("Alice Smith", entities[Alice].FullName);
            Assert.True(entities[Alice].IsUser);
            Assert.Equal(new[] { "alice@example.com" }, Values(entities[Alice], AttributeType.Email));
            Assert.False(entities[Staff].IsUser);
            Assert.Equal("staff", entities[Staff].FullName);
            Assert.Equal(new[] { Alice, Bob }, Values(entities[Staff], AttributeType.MEMBER));
        }

        [Fact]
        public void GenericLDAP_OptimizedSyncOfOneUser_ResolvesItsGroups()
        {
            var udc = Configure(new GenericLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldap://127.0.0.1:{_server.Port}/{People}", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "Attribute value of node type identifying a group", "groupOfNames", "Attribute name of account", "uid",
                "Attribute name of display name", "cn", "Use optimized query", "true");

            Assert.True(udc.Setup(Log));
            // Synced for one account, only alice and the group she belongs to come back; bob does
            // not.
            var entities = udc.SyncUsers("alice").ToDictionary(e => e.ExternalId);

            Assert.Equal(new[] { Staff, Alice }.OrderBy(x => x), entities.Keys.OrderBy(x => x));
            // Membership seen from the user's side: alice's ISMEMBEROF attribute holds the group's
            // distinguished name.
            Assert.Equal(new[] { Staff }, Values(entities[Alice], AttributeType.ISMEMBEROF));
            Assert.Equal(new[] { Alice, Bob }, Values(entities[Staff], AttributeType.Member));
        }

        // The user term of the query tests the node type attribute as configured, as the group term does.
        [Fact]
        public void GenericLDAP_SyncWithConfiguredNodeTypeAttribute_ReturnsTheMatchingUser()
        {
            // Users are picked by sn equal to Jones instead of by an object class. In the fixture
            // only bob matches, so his is the only user account returned.
            var udc = Configure(new GenericLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldap://127.0.0.1:{_server.Port}/{People}", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "Attribute name of node type", "sn", "Attribute value of node type identifying a user", "Jones",
                "Attribute name of account", "uid");

            Assert.True(udc.Setup(Log));
            Assert.Equal(new[] { "bob" }, udc.SyncUsers().Where(e => e.IsUser).Select(e => e.Account));
        }

        // An unparsable filter refuses each sync with the filter error and leaves nothing failing behind: closing the
        // connection of a failed search raced Novell's reader thread (an unhandled ObjectDisposedException there, which
        // ends the service, in a few syncs of a hundred).
        [Fact]
        public void GenericLDAP_SyncWithUnparsableFilter_IsRefusedWithTheFilterError()
        {
            var udc = Configure(new GenericLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldap://127.0.0.1:{_server.Port}/{People}", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "LDAP Filter", "mail=*)(");
            // Records exceptions that reach the app domain from any thread, which an assertion on
            // the test's own thread would not catch.
            var unhandled = new List<object>();
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => unhandled.Add(e.ExceptionObject);

            Assert.True(udc.Setup(Log));
            // Two hundred rounds give an intermittent failure room to show. Each round must throw
            // with the message "Filter Error".
            for (var i = 0; i < 200; i++)
                Assert.Equal("Filter Error", Assert.ThrowsAny<Exception>(() => udc.SyncUsers()).Message);
            Assert.Empty(unhandled);
        }

        // A filter entered with its outer parentheses, as filters are usually written, selects the users it names.
        [Fact]
        public void SyncWithFilterInParentheses_ReturnsTheMatchingUser()
        {
            // The same parenthesized filter is tried through GenericLDAP over ldap from the people
            // unit and through OpenLDAP over ldaps from the domain root. Each must return alice
            // alone.
            var generic = Configure(new GenericLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldap://127.0.0.1:{_server.Port}/{People}", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "Attribute value of node type identifying a group", "groupOfNames", "Attribute name of account", "uid",
                "LDAP Filter", "(mail=alice@example.com)");
            var openLdap = Configure(new Repository.UserDirectoryConnectors.OpenLDAP.OpenLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldaps://127.0.0.1:{_server.SslPort}/dc=example,dc=com", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "Attribute value of node type identifying a user", "inetOrgPerson", "Attribute value of node type identifying a group", "groupOfNames",
                "Attribute name of account", "uid", "LDAP Filter", "(mail=alice@example.com)");

            Assert.True(generic.Setup(Log));
            Assert.Equal(new[] { "alice" }, generic.SyncUsers().Where(e => e.IsUser).Select(e => e.Account));
            Assert.True(openLdap.Setup(Log));
            Assert.Equal(new[] { "alice" }, openLdap.SyncUsers().Where(e => e.IsUser).Select(e => e.Account));
        }

        [Fact]
        public void OpenLDAP_SyncUsers_OverLdaps_ReturnsUsersAndGroups()
        {
            // The search starts from the domain root. The filter mail=* is written here without
            // outer parentheses.
            var udc = Configure(new Repository.UserDirectoryConnectors.OpenLDAP.OpenLDAP(), "User directory name", "EXAMPLE",
                "Path", $"ldaps://127.0.0.1:{_server.SslPort}/dc=example,dc=com", "User name", LdapServer.Admin, "Password", LdapServer.AdminPassword,
                "Attribute value of node type identifying a user", "inetOrgPerson", "Attribute value of node type identifying a group", "groupOfNames",
                "Attribute name of account", "uid", "Attribute name of display name", "cn", "LDAP Filter", "mail=*");

            Assert.True(udc.Setup(Log));
            var entities = udc.SyncUsers().ToDictionary(e => e.ExternalId);

            Assert.Equal(new[] { Staff, Alice, Bob }.OrderBy(x => x), entities.Keys.OrderBy(x => x));
            Assert.Equal("bob", entities[Bob].Account);
            Assert.Equal("Bob Jones", entities[Bob].FullName);
            Assert.True(entities[Bob].IsUser);
            Assert.Equal(new[] { "bob@example.com" }, Values(entities[Bob], AttributeType.Email));
            Assert.Equal(new[] { Staff }, Values(entities[Bob], AttributeType.Group));
            // Bob carries exactly these two attribute types, Email and Group, and nothing else is
            // mapped for him.
            Assert.Equal(new[] { "Email", "Group" }, entities[Bob].Attributes.Select(a => a.Type).OrderBy(t => t));
            Assert.False(entities[Staff].IsUser);
            // This connector's group lists its members under AttributeType.Member, whereas the
            // ApacheDs test expects AttributeType.MEMBER.
            Assert.Equal(new[] { Alice, Bob }, Values(entities[Staff], AttributeType.Member));
        }

        [Fact]
        public void Setup_WithMalformedPath_ThrowsInvalidLdapPath()
        {
            Assert.Throws<InvalidLdapPathException>(() => Configure(new GenericLDAP(), "Path", "company.domain.com").Setup(Log));
            Assert.Throws<InvalidLdapPathException>(() => Configure(new Repository.UserDirectoryConnectors.OpenLDAP.OpenLDAP(), "Path", "company.domain.com").Setup(Log));
        }
    }
}
