/*
 * Starts a throwaway slapd for connector tests. The constructor picks two free loopback ports,
 * makes a self-signed certificate with openssl, points Mono's trust folder at this run through
 * XDG_CONFIG_HOME, writes slapd.conf, starts slapd and polls until the plain port accepts, then
 * loads the entries with ldapadd bound as the root DN. Every helper process runs in the temp
 * folder, so relative file names resolve there. Run throws with the tool's stderr on a non-zero
 * exit. Dispose stops slapd, then deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UserDirectoryConnectors.Tests
{
    /// <summary>
    /// A Debian slapd on 127.0.0.1 (plain LDAP and LDAPS with a certificate made here) in a temp
    /// folder, holding two users and a group; killed and removed on Dispose.
    /// </summary>
    public sealed class LdapServer : IDisposable
    {
        /// <summary>
        /// Root DN and password, written to slapd.conf as rootdn and rootpw and used by ldapadd to
        /// load the data.
        /// </summary>
        public const string Admin = "cn=admin,dc=example,dc=com";
        public const string AdminPassword = "secret";
        /// <summary>
        /// Unique per instance, so two servers never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "udc-slapd-" + Guid.NewGuid().ToString("N"));
        private readonly Process _slapd;

        /// <summary>
        /// Property initializers run before the constructor body, so both ports are known when the
        /// config and the slapd command line are written.
        /// </summary>
        public int Port { get; } = FreePort();
        public int SslPort { get; } = FreePort();

        public LdapServer()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "db"));
            // Key and certificate land in _dir; the IP subjectAltName matches the address clients
            // connect to; valid for one day.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1");
            // The client trusts the certificate through a Mono trust folder of this run.
            var trust = Path.Combine(_dir, "config", ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            // The trusted copy is named after the certificate's subject hash with a .0 suffix, the
            // OpenSSL hashed-name form.
            File.Copy(Path.Combine(_dir, "cert.pem"), Path.Combine(trust, Run("openssl", "x509 -in cert.pem -noout -subject_hash").Trim() + ".0"));
            // Process-wide, so every later client in this process reads trust from this run's
            // folder until the variable changes.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "config"));

            // The memberof overlay keeps memberOf on each user listed in a group; the trailing
            // empty string ends the file with a newline.
            File.WriteAllText(Path.Combine(_dir, "slapd.conf"), string.Join("\n",
                "include /etc/ldap/schema/core.schema", "include /etc/ldap/schema/cosine.schema",
                "include /etc/ldap/schema/inetorgperson.schema", "modulepath /usr/lib/ldap",
                "moduleload back_mdb", "moduleload memberof",
                "TLSCertificateFile " + _dir + "/cert.pem", "TLSCertificateKeyFile " + _dir + "/key.pem",
                "database mdb", "suffix dc=example,dc=com", "rootdn " + Admin, "rootpw " + AdminPassword,
                "directory " + _dir + "/db", "overlay memberof", ""));
            // -d 0 keeps slapd in the foreground, so the Process handle is slapd itself and
            // Dispose can kill it.
            _slapd = Process.Start(new ProcessStartInfo("slapd",
                $"-d 0 -f {_dir}/slapd.conf -h \"ldap://127.0.0.1:{Port}/ ldaps://127.0.0.1:{SslPort}/\"")
                { UseShellExecute = false, WorkingDirectory = _dir });
            // Waits at most 100 × 100 ms = 10 s; if the port never opens, ldapadd below fails and
            // the constructor throws.
            for (var i = 0; i < 100 && !Accepts(Port); i++)
                Thread.Sleep(100);

            // Blank lines separate LDIF entries, and parents come before children: base, people
            // unit, two users, then the group naming both.
            File.WriteAllText(Path.Combine(_dir, "data.ldif"), @"dn: dc=example,dc=com
objectClass: dcObject
objectClass: organization
o: Example
dc: example

dn: ou=people,dc=example,dc=com
objectClass: organizationalUnit
ou: people

dn: uid=alice,ou=people,dc=example,dc=com
objectClass: inetOrgPerson
uid: alice
cn: Alice Smith
sn: Smith
mail: alice@example.com

dn: uid=bob,ou=people,dc=example,dc=com
objectClass: inetOrgPerson
uid: bob
cn: Bob Jones
sn: Jones
mail: bob@example.com

dn: cn=staff,dc=example,dc=com
objectClass: groupOfNames
cn: staff
member: uid=alice,ou=people,dc=example,dc=com
member: uid=bob,ou=people,dc=example,dc=com
");
            // Simple bind (-x) as the root DN; data.ldif is found because Run uses _dir as working
            // directory.
            Run("ldapadd", $"-x -H ldap://127.0.0.1:{Port} -D {Admin} -w {AdminPassword} -f data.ldif");
        }

        private string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args)
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = _dir });
            // Stdout is read to the end before stderr.
            var output = p.StandardOutput.ReadToEnd();
            var error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            // The exception carries the command and its stderr.
            if (p.ExitCode != 0)
                throw new InvalidOperationException(file + " " + args + " failed: " + error);
            return output;
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port; stopping the listener frees it for
            // slapd.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Accepts(int port)
        {
            try
            {
                // A completed connect means slapd is listening; a refused one raises
                // SocketException and gives false.
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // Kills only a running slapd; WaitForExit comes before the delete so the server no
            // longer holds files in the folder.
            if (!_slapd.HasExited)
                _slapd.Kill();
            _slapd.WaitForExit();
            Directory.Delete(_dir, true);
        }
    }
}
