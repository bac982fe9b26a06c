using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Repository.Core;
using Xunit;

namespace Service.Tests
{
    public class ServiceTests
    {
        private static readonly string ProgramFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../016_Repository/bin/Debug"));

        // Repository.exe -standalone (creating its databases and host file) on a fresh PostgreSQL: schema and seed data are made, the status and QRS APIs
        // answer, the seeded streams are listed, and stopping the process ends it.
        [Fact]
        public void StandaloneServiceStartsAndServesItsApi()
        {
            var work = Path.Combine(Path.GetTempPath(), "repository-" + Guid.NewGuid().ToString("N"));
            var port = FreePort();
            try
            {
                CopyFolder(ProgramFolder, Path.Combine(work, "bin"));
                Postgres(work, port);
                var config = Path.Combine(work, "bin", "Repository.exe.config");
                var text = File.ReadAllText(config).Replace("Port=5432", "Port=" + port);
                text = text.Replace("<appSettings>", $"<appSettings><add key=\"GarvovexSystemRoot\" value=\"{work}/root\" />");
                File.WriteAllText(config, text);

                using (var program = Process.Start(new ProcessStartInfo("mono", $"\"{work}/bin/Repository.exe\" -standalone -createdb -allowcreatehostfile") { UseShellExecute = false }))
                {
                    try
                    {
                        var active = ((int)RepositoryServiceState.Active).ToString();
                        while (Get(null, "http://localhost:4444/status/servicestate", program).Trim() != active)
                        {
                            Thread.Sleep(1000);
                        }
                        var client = Directory.GetFiles(Path.Combine(work, "root"), "client.pfx", SearchOption.AllDirectories).First();
                        var certificate = new X509Certificate2(client, string.Empty);
                        Assert.Contains("buildVersion", Get(certificate, "https://localhost:4242/qrs/about", program));
                        var streams = Get(certificate, "https://localhost:4242/qrs/stream", program);
                        Assert.Contains("\"name\":\"Everyone\"", streams);
                    }
                    finally
                    {
                        Run("kill", "-TERM " + program.Id, true);
                        Assert.True(program.WaitForExit(30000), "the program did not stop");
                    }
                }
            }
            finally
            {
                Run($"/usr/lib/postgresql/{PostgresVersion()}/bin/pg_ctl", $"-D {work}/data -m immediate stop", false);
                Directory.Delete(work, true);
            }
        }

        private static string Get(X509Certificate2 certificate, string url, Process program)
        {
            var handler = new WebRequestHandler { ServerCertificateValidationCallback = (s, c, ch, e) => true };
            if (certificate != null)
            {
                handler.ClientCertificates.Add(certificate);
            }
            using (var http = new HttpClient(handler))
            {
                // The seeded API service account; the repository refuses calls that name no user.
                http.DefaultRequestHeaders.Add("X-Garvovex-User", "UserDirectory=INTERNAL; UserId=sa_api");
                for (var attempt = 0; ; attempt++)
                {
                    Assert.False(program.HasExited, "the program ended");
                    try
                    {
                        var response = http.GetAsync(url).Result;
                        if (response.IsSuccessStatusCode)
                        {
                            return response.Content.ReadAsStringAsync().Result;
                        }
                    }
                    catch (AggregateException) when (attempt < 180)
                    {
                    }
                    Assert.True(attempt < 180, "no answer from " + url);
                    Thread.Sleep(1000);
                }
            }
        }

        private static void Postgres(string work, int port)
        {
            Directory.CreateDirectory(work);
            Run("chmod", "777 " + work, true);
            var bin = $"/usr/lib/postgresql/{PostgresVersion()}/bin/";
            Run(bin + "initdb", $"-D {work}/data -U postgres -A trust", true);
            Run(bin + "pg_ctl", $"-D {work}/data -w -l {work}/pg.log -o \"-p {port} -k {work} -c listen_addresses=127.0.0.1\" start", true);
        }

        private static string PostgresVersion() => Directory.GetDirectories("/usr/lib/postgresql").Select(Path.GetFileName).OrderBy(v => v.Length).ThenBy(v => v).Last();

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        // PostgreSQL refuses to run as root, so as root its programs run as the postgres user.
        private static void Run(string file, string arguments, bool check)
        {
            if (file.StartsWith("/usr/lib/postgresql", StringComparison.Ordinal) && Environment.UserName == "root")
            {
                arguments = $"-u postgres -- {file} {arguments}";
                file = "runuser";
            }
            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.True(!check || process.ExitCode == 0, $"{file} {arguments} exited with {process.ExitCode}");
        }
    }
}
