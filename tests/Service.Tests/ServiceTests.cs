using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Repository.Core;
using Xunit;

namespace Service.Tests
{
    public class ServiceTests
    {
        private static readonly string ProgramFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../016_Repository/bin/Debug"));
        private static readonly string HostsProgram = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ServiceHosts/bin/Debug/ServiceHosts.exe"));

        // Repository.exe as a service (mono-service hosts its ServiceBase as the service manager would) on a fresh
        // PostgreSQL, creating its databases and host file: schema and seed data are made, the status and QRS APIs answer,
        // the seeded streams are listed, a JSON body reaches its resource, an unknown id is a 404 with the error body, log
        // export, cache invalidation and the websocket server answer, and a stop request ends the service cleanly.
        [Fact]
        public void ServiceStartsServesItsApiAndStops()
        {
            var work = Path.Combine(Path.GetTempPath(), "repository-" + Guid.NewGuid().ToString("N"));
            using (var server = new OdbcWrapper.Tests.PostgresServer())
            try
            {
                var start = Prepare(server, work);
                Run(start, work, program =>
                {
                    Assert.Contains("buildVersion", Call(HttpMethod.Get, "https://localhost:4242/qrs/about", null, program).Item2);
                    Assert.Contains("\"name\":\"Everyone\"", Call(HttpMethod.Get, "https://localhost:4242/qrs/stream", null, program).Item2);
                    var added = Call(HttpMethod.Post, "https://localhost:4242/qrs/tag", "{\"name\":\"blue\"}", program);
                    Assert.Equal(HttpStatusCode.OK, added.Item1);
                    Assert.Contains("\"name\":\"blue\"", added.Item2);
                    var missing = Call(HttpMethod.Get, "https://localhost:4242/qrs/stream/" + Guid.NewGuid(), null, program);
                    Assert.Equal(HttpStatusCode.NotFound, missing.Item1);
                    Assert.Contains("\"errorText\"", missing.Item2);

                    // A RootAdmin's log export: its archive is temp content, owned by that user, and holds the archived logs
                    // as log archiving lays them out.
                    var archived = Directory.CreateDirectory(Path.Combine(work, "root/SharedPersistence/ArchivedLogs/node/Repository/System")).FullName;
                    File.WriteAllText(Path.Combine(archived, "x.log"), "archived");
                    Call(HttpMethod.Post, "https://localhost:4242/qrs/user", "{\"userId\":\"admin\",\"userDirectory\":\"TEST\",\"name\":\"admin\",\"roles\":[\"RootAdmin\"]}", program);
                    var export = Call(HttpMethod.Get, "https://localhost:4242/qrs/logexport?caseNumber=1&start=2000-01-01T00:00:00&end=2100-01-01T00:00:00", null, program, user: "UserDirectory=TEST; UserId=admin");
                    Assert.Contains("LogCollector_1.zip", export.Item2);
                    using (var zip = Ionic.Zip.ZipFile.Read(Directory.GetFiles(work, "LogCollector_1.zip", SearchOption.AllDirectories).Single()))
                        Assert.Contains("node/Repository/System/x.log", zip.EntryFileNames);
                    Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Delete, "https://localhost:4242/qrs/cache", null, program).Item1);
                    // The bootstrap run's case number lets no REST caller past the role check.
                    Assert.Contains("root admin role", Call(HttpMethod.Get, "https://localhost:4242/qrs/logexport?caseNumber=%3C%23%25bootstrap%23%3E&start=2000-01-01T00:00:00&end=2100-01-01T00:00:00", null, program, user: "UserDirectory=TEST; UserId=joe").Item2);
                    // The engine's copy into an app is refused to a caller who may duplicate the source but not update the target.
                    var own = Regex.Match(Call(HttpMethod.Post, "https://localhost:4242/qrs/app", "{\"name\":\"own\"}", program, user: "UserDirectory=TEST; UserId=joe").Item2, "\"id\":\"([^\"]+)\"").Groups[1].Value;
                    var other = Regex.Match(Call(HttpMethod.Post, "https://localhost:4242/qrs/app", "{\"name\":\"other\"}", program).Item2, "\"id\":\"([^\"]+)\"").Groups[1].Value;
                    Assert.Equal(HttpStatusCode.Forbidden, Call(HttpMethod.Post, $"https://localhost:4242/qrs/engine/app/{other}/copy?sourceid={own}", "{}", program, user: "UserDirectory=TEST; UserId=joe").Item1);

                    // The websocket server on 4239 answers JSON-RPC through the repository's message handler.
                    using (var socket = new ClientWebSocket())
                    {
                        socket.Options.SetRequestHeader("X-Garvovex-ProxyId", Guid.NewGuid().ToString());
                        socket.Options.SetRequestHeader("X-Garvovex-User", "UserDirectory=INTERNAL; UserId=sa_api");
                        socket.ConnectAsync(new Uri("ws://localhost:4239/"), CancellationToken.None).Wait();
                        var request = Encoding.UTF8.GetBytes("{\"jsonrpc\":\"2.0\",\"id\":1,\"method\":\"stream.getallcondensed\",\"params\":[]}");
                        socket.SendAsync(new ArraySegment<byte>(request), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                        var buffer = new byte[65536];
                        var received = socket.ReceiveAsync(new ArraySegment<byte>(buffer), new CancellationTokenSource(30000).Token).Result;
                        Assert.Contains("\"name\":\"Everyone\"", Encoding.UTF8.GetString(buffer, 0, received.Count));
                    }
                });

                // Started again on the same database, beside the licence service stand-in (it holds no licence), as the
                // only node (-singlenodeonly loads every entity into the cache first): the licences initializer gets its
                // answer, the service becomes Active, the seed data is not made again and no licence is granted.
                start.Arguments += " -singlenodeonly";
                using (var hosts = Process.Start(new ProcessStartInfo("mono", HostsProgram) { UseShellExecute = false }))
                try
                {
                    Run(start, work, program =>
                    {
                        Assert.Contains("\"name\":\"blue\"", Call(HttpMethod.Get, "https://localhost:4242/qrs/tag", null, program).Item2);
                        Assert.Single(Regex.Matches(Call(HttpMethod.Get, "https://localhost:4242/qrs/stream", null, program).Item2, "\"name\":\"Everyone\"").Cast<Match>());
                        Assert.Equal("null", Call(HttpMethod.Get, "https://localhost:4242/qrs/license", null, program).Item2);
                    });
                }
                finally
                {
                    hosts.Kill();
                }
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        // With the engine stand-in of stubs/ServiceHosts beside the service: an app file uploaded is kept by the engine,
        // copied, exported and downloaded back whole, and deleted (the engine calls the repository back, so the app is
        // gone).
        [Fact]
        public void AppIsUploadedCopiedExportedAndDeleted()
        {
            var work = Path.Combine(Path.GetTempPath(), "repository-" + Guid.NewGuid().ToString("N"));
            using (var server = new OdbcWrapper.Tests.PostgresServer())
            try
            {
                var start = Prepare(server, work);
                start.EnvironmentVariables["HOME"] = Path.Combine(work, "home");
                Run(start, work, program =>
                {
                    // Started once the service has bound its certificates; the engine serves the node's own.
                    var hosts = new Process { StartInfo = new ProcessStartInfo("mono", HostsProgram) { UseShellExecute = false, RedirectStandardOutput = true } };
                    hosts.StartInfo.EnvironmentVariables["HOME"] = Path.Combine(work, "home");
                    var listening = new ManualResetEventSlim();
                    hosts.OutputDataReceived += (sender, line) => { if (line.Data?.StartsWith("Engine listening") == true) listening.Set(); };
                    hosts.Start();
                    hosts.BeginOutputReadLine();
                    try
                    {
                        Assert.True(listening.Wait(60000), "the engine stand-in did not start");
                        var content = "app " + Guid.NewGuid();
                        var uploaded = Call(HttpMethod.Post, "https://localhost:4242/qrs/app/upload?name=first", content, program, "application/vnd.garvovex.sense.app");
                        var id = Regex.Match(uploaded.Item2, "\"id\":\"([^\"]+)\"").Groups[1].Value;
                        Assert.True(File.Exists(Path.Combine(work, "home/.local/share/ServiceHosts/Apps", id + ".qvf")), uploaded.Item2);
                        var copy = Regex.Match(Call(HttpMethod.Post, $"https://localhost:4242/qrs/app/{id}/copy?name=second", "", program).Item2, "\"id\":\"([^\"]+)\"").Groups[1].Value;
                        var token = Guid.NewGuid();
                        Assert.Equal(HttpStatusCode.OK, Call(HttpMethod.Post, $"https://localhost:4242/qrs/app/{copy}/export/{token}", "", program).Item1);
                        Assert.Equal(content, Call(HttpMethod.Get, $"https://localhost:4242/qrs/download/app/{copy}/{token}/second.qvf", null, program).Item2);
                        Assert.Equal(HttpStatusCode.NoContent, Call(HttpMethod.Delete, $"https://localhost:4242/qrs/app/{copy}", null, program).Item1);
                        Assert.Equal(HttpStatusCode.NotFound, Call(HttpMethod.Get, $"https://localhost:4242/qrs/app/{copy}", null, program).Item1);
                    }
                    finally
                    {
                        hosts.Kill();
                        hosts.Dispose();
                    }
                });
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        // Started by the service manager with its database gone, the service stops itself (its start-up asks for the
        // stop) instead of staying up with nothing started.
        [Fact]
        public void ServiceWithoutItsDatabaseStopsItself()
        {
            var work = Path.Combine(Path.GetTempPath(), "repository-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo start;
            using (var server = new OdbcWrapper.Tests.PostgresServer())
                start = Prepare(server, work);
            try
            {
                using (var program = Process.Start(start))
                try
                {
                    var log = Path.Combine(work, "root/Log/Repository/Service.txt");
                    for (var i = 0; i < 60 && !(File.Exists(log) && File.ReadAllText(log).Contains("stopped by Windows service manager")); i++)
                        Thread.Sleep(1000);
                    Assert.Contains("stopped by Windows service manager", File.ReadAllText(log));
                }
                finally
                {
                    Process.Start("kill", "-TERM " + program.Id).WaitForExit();
                    program.WaitForExit(60000);
                }
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        // A log file of the repository's log folder archived by its name: the call answers the archive's id and the file
        // is moved to the archived logs.
        [Fact]
        public void LogFileIsArchivedByItsName()
        {
            var work = Path.Combine(Path.GetTempPath(), "repository-" + Guid.NewGuid().ToString("N"));
            using (var server = new OdbcWrapper.Tests.PostgresServer())
            try
            {
                var start = Prepare(server, work);
                Run(start, work, program =>
                {
                    var log = Path.Combine(Directory.CreateDirectory(Path.Combine(work, "root/Log/Repository")).FullName, "rolled.log");
                    File.WriteAllText(log, "rolled");
                    var archived = Call(HttpMethod.Post, "https://localhost:4242/qrs/log/archive/Repository", "\"rolled.log\"", program);
                    Assert.Equal(HttpStatusCode.OK, archived.Item1);
                    Assert.Matches("^\"[0-9a-f-]{36}\"$", archived.Item2);
                    Assert.False(File.Exists(log));
                });
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        // The program copied into the work folder, pointed at the server, started with the code's own flags for a fresh
        // machine.
        private static ProcessStartInfo Prepare(OdbcWrapper.Tests.PostgresServer server, string work)
        {
            var port = Regex.Match(server.ConnectionString, @"Port=(\d+)").Groups[1].Value;
            CopyFolder(ProgramFolder, Path.Combine(work, "bin"));
            var config = Path.Combine(work, "bin", "Repository.exe.config");
            var text = File.ReadAllText(config).Replace("Port=5432", "Port=" + port);
            text = text.Replace("<appSettings>", $"<appSettings><add key=\"GarvovexSystemRoot\" value=\"{work}/root\" />");
            File.WriteAllText(config, text);
            return new ProcessStartInfo("mono-service", $"--no-daemon -l:{work}/lock -d:{work}/bin Repository.exe -createdb -allowcreatehostfile") { UseShellExecute = false };
        }

        // Starts the program, waits until it is Active, makes the calls, then stops it with a stop request and finds the
        // clean shutdown in its log.
        private static void Run(ProcessStartInfo start, string work, Action<Process> calls)
        {
            using (var program = Process.Start(start))
            {
                try
                {
                    var active = ((int)RepositoryServiceState.Active).ToString();
                    while (Call(HttpMethod.Get, "http://localhost:4444/status/servicestate", null, program).Item2.Trim() != active)
                    {
                        Thread.Sleep(1000);
                    }
                    calls(program);
                }
                finally
                {
                    Process.Start("kill", "-TERM " + program.Id).WaitForExit();
                    Assert.True(program.WaitForExit(60000), "the program did not stop");
                }
                Assert.Contains(Directory.GetFiles(Path.Combine(work, "root", "Log"), "*.txt", SearchOption.AllDirectories),
                    log => File.ReadAllText(log).Contains("Shutdown completed"));
            }
        }

        // Each call names a user (the seeded API service account unless told): the repository refuses calls that name no
        // user. The service is polled until it answers at all; what it answers is returned.
        private static Tuple<HttpStatusCode, string> Call(HttpMethod method, string url, string json, Process program, string contentType = "application/json", string user = "UserDirectory=INTERNAL; UserId=sa_api")
        {
            // The service's certificate is issued by its own new CA.
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => true };
            using (var http = new HttpClient(handler))
            {
                http.DefaultRequestHeaders.Add("X-Garvovex-User", user);
                for (var attempt = 0; ; attempt++)
                {
                    Assert.False(program.HasExited, "the program ended");
                    try
                    {
                        var request = new HttpRequestMessage(method, url);
                        if (json != null)
                        {
                            request.Content = new StringContent(json, System.Text.Encoding.UTF8, contentType);
                        }
                        var response = http.SendAsync(request).Result;
                        if (response.StatusCode != HttpStatusCode.ServiceUnavailable)
                        {
                            return Tuple.Create(response.StatusCode, response.Content.ReadAsStringAsync().Result);
                        }
                    }
                    catch (AggregateException) when (attempt < 240)
                    {
                    }
                    Assert.True(attempt < 240, "no answer from " + url);
                    Thread.Sleep(1000);
                }
            }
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
    }
}
