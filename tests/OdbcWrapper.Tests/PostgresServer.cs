using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace OdbcWrapper.Tests
{
    /// <summary>
    /// A throwaway PostgreSQL server (Debian's postgresql package) on 127.0.0.1 in a temp folder,
    /// reached through unixODBC and Debian's PostgreSQL Unicode ODBC driver.
    /// </summary>
    public sealed class PostgresServer : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pg-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Picks the highest installed version folder. Sorting by length before text makes "16"
        /// sort after "9", where text alone would put "9" last.
        /// </summary>
        private readonly string bin = Directory.GetDirectories("/usr/lib/postgresql").OrderBy(d => d.Length).ThenBy(d => d).Last() + "/bin/";
        private readonly int port;

        public PostgresServer()
        {
            // Binding to port 0 makes the OS pick a free port; the listener is then stopped so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Directory.CreateDirectory(dir);
            // When the tests run as root, the folder is made by root but written by the postgres
            // user, so its permissions are opened first.
            Run("chmod", "777 " + dir, false);
            // Trust authentication is why the connection string needs no password.
            Run(bin + "initdb", $"-D {dir}/data -U postgres -A trust", true);
            // -w makes pg_ctl wait until the server accepts connections; -k puts the Unix socket
            // in the temp folder.
            Run(bin + "pg_ctl", $"-D {dir}/data -w -l {dir}/log -o \"-p {port} -k {dir} -c listen_addresses=127.0.0.1\" start", true);
        }

        public string ConnectionString => $"Driver={{PostgreSQL Unicode}};Server=127.0.0.1;Port={port};Database=postgres;Uid=postgres;";

        public void Dispose()
        {
            // Immediate mode stops the server without waiting for open connections to close.
            Run(bin + "pg_ctl", $"-D {dir}/data -m immediate stop", true);
            Directory.Delete(dir, true);
        }

        // PostgreSQL refuses to run as root, so as root it runs as the postgres user.
        private static void Run(string file, string arguments, bool asServerUser)
        {
            if (asServerUser && Environment.UserName == "root")
            {
                arguments = $"-u postgres -- {file} {arguments}";
                file = "runuser";
            }

            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            // Standard output is read to the end before waiting, so the child cannot block on a
            // full pipe.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException($"{file} {arguments} exited with {process.ExitCode}");
            }
        }
    }
}
