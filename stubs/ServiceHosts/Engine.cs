// Plain stand-in for the node's analytics engine (https 4747): its alive check is a connection to the port, and it
// answers the JSON-RPC app methods the repository sends (one JSON-RPC 2.0 message POSTed per call, as the engine client
// stand-in in stubs/Garvovex.Sense sends them). Each app is one file, <app id>.qvf, in a folder of its own
// (~/.local/share/ServiceHosts/Apps): import and replace from a path copy that file in, copy and replace from an app
// copy app files, export writes the app's file to the path given, delete calls the repository's
// DELETE /qrs/app/{id}/delete as the calling user (as the engine does) and then removes the file. An unknown app id or
// path is error 404. Where the repository runs with HttpListenerHost set, start this with the same variable.
// The port has no binding of its own: the engine serves the node's service certificate, which the repository bound to
// its port 4242.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceHosts
{
    public static class Engine
    {
        private static readonly string Apps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServiceHosts", "Apps");

        public static void Start(string host)
        {
            var bindings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            foreach (var extension in new[] { ".cer", ".pvk" })
            {
                File.Copy(Path.Combine(bindings, "4242" + extension), Path.Combine(bindings, "4747" + extension), true);
            }
            Directory.CreateDirectory(Apps);
            var listener = new HttpListener();
            listener.Prefixes.Add($"https://{host}:4747/");
            listener.Start();
            Console.WriteLine("Engine listening: https://" + host + ":4747/, apps in " + Apps);
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            using (var response = context.Response)
            {
                JObject call;
                try
                {
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        call = JObject.Parse(reader.ReadToEnd());
                    }
                }
                catch (JsonException)
                {
                    response.StatusCode = (int)HttpStatusCode.BadRequest;
                    return;
                }
                var method = (string)call["method"];
                var args = call["params"] as JArray;
                var answer = new JObject { ["jsonrpc"] = "2.0", ["id"] = call["id"] };
                try
                {
                    answer["result"] = Invoke(method, args, context.Request);
                }
                catch (Exception ex)
                {
                    var error = ex as EngineError;
                    answer["error"] = new JObject { ["code"] = error?.Code ?? 500, ["message"] = ex.Message, ["parameter"] = error?.Parameter };
                }
                var body = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
                Console.WriteLine($"engine {method}{args?.ToString(Formatting.None)} -> {answer.ToString(Formatting.None)}");
            }
        }

        private static JObject Invoke(string method, JArray args, HttpListenerRequest request)
        {
            switch (method)
            {
                case "ImportAppEx":
                    File.Copy(Source((string)args[1]), AppFile((string)args[0]), true);
                    return new JObject();
                case "CopyApp":
                    File.Copy(App((string)args[1], "srcAppId"), AppFile((string)args[0]), true);
                    return Success();
                case "ReplaceAppFromID":
                    File.Copy(App((string)args[1], "srcAppId"), App((string)args[0], "targetAppId"), true);
                    return Success();
                case "ReplaceAppFromPath":
                    File.Copy(Source((string)args[1]), App((string)args[0], "targetAppId"), true);
                    return new JObject();
                case "ExportApp":
                    File.Copy(App((string)args[1], "srcAppId"), (string)args[0], true);
                    return Success();
                case "DeleteApp":
                    var app = App((string)args[0], "appId");
                    DeleteInRepository((string)args[0], request);
                    File.Delete(app);
                    return Success();
                default:
                    throw new EngineError(404, "Unknown method " + method, "method");
            }
        }

        /// <summary>The engine removes a deleted app from the repository, calling it as the user it deletes for.</summary>
        private static void DeleteInRepository(string appId, HttpListenerRequest request)
        {
            // The repository listens on the node's host name, unless its setting HttpListenerHost names another.
            var repository = Environment.GetEnvironmentVariable("HttpListenerHost") ?? request.Url.Host;
            var call = (HttpWebRequest)WebRequest.Create($"https://{repository}:4242/qrs/app/{appId}/delete");
            call.Method = "DELETE";
            call.Headers["X-Garvovex-User"] = request.Headers["X-Garvovex-User"];
            call.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                new X509Chain { ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck } }.Build(new X509Certificate2(certificate));
            try
            {
                call.GetResponse().Dispose();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse refused)
            {
                throw new EngineError((int)refused.StatusCode, "The repository refused the delete: " + refused.StatusDescription, "appId");
            }
        }

        private static JObject Success() => new JObject { ["qSuccess"] = true };

        private static string AppFile(string appId) => Path.Combine(Apps, Guid.Parse(appId) + ".qvf");

        private static string App(string appId, string parameter)
        {
            var path = Guid.TryParse(appId, out _) ? AppFile(appId) : null;
            if (path == null || !File.Exists(path))
                throw new EngineError(404, "App not found: " + appId, parameter);
            return path;
        }

        private static string Source(string path)
        {
            if (!File.Exists(path))
                throw new EngineError(404, "File not found: " + path, "srcPath");
            return path;
        }

        private class EngineError : Exception
        {
            public EngineError(int code, string message, string parameter) : base(message)
            {
                Code = code;
                Parameter = parameter;
            }

            public int Code { get; }
            public string Parameter { get; }
        }
    }
}
