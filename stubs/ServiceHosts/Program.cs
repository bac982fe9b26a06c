// Plain stand-in for the other servers of a node that the repository service calls over HTTP on this machine: the
// proxy (https 4243), the scheduler (https 5050) and the printing service (https 4899) answer their alive check and
// take the repository's change notifications; the scheduler takes task starts (a synchronous start answers its new
// execution session id) and stops under its base path /qss; the licence service (http 9200) answers as one that holds
// no licence: a read finds none (404), every other request is refused (403), each with a JSON error body. The analytics
// engine is in Engine.cs.
// Https listeners use the certificates the repository's bootstrap writes for these ports
// (~/.config/.mono/httplistener), so start this after the repository has run once.
// Start: mono ServiceHosts.exe [host, default + (any name this machine is called by)]; stop with Ctrl+C.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ServiceHosts
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = args.Length > 0 ? args[0] : "+";
            var listener = new HttpListener();
            foreach (var port in new[] { 4243, 5050, 4899 })
            {
                listener.Prefixes.Add($"https://{host}:{port}/");
            }
            listener.Prefixes.Add($"http://{host}:9200/");
            listener.Start();
            Console.WriteLine("Listening: " + string.Join(" ", listener.Prefixes));
            Engine.Start(host);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            using (var response = context.Response)
            {
                string body;
                using (var reader = new StreamReader(request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (request.Url.Port == 9200)
                {
                    response.StatusCode = (int)(request.HttpMethod == "GET" ? HttpStatusCode.NotFound : HttpStatusCode.Forbidden);
                    var error = Encoding.UTF8.GetBytes("{\"errorMessage\":\"No license\",\"errorType\":\"" + (HttpStatusCode)response.StatusCode + "\"}");
                    response.ContentType = "application/json";
                    response.OutputStream.Write(error, 0, error.Length);
                }
                else if (request.HttpMethod == "GET" && path.EndsWith("/alive", StringComparison.OrdinalIgnoreCase))
                {
                    response.StatusCode = (int)HttpStatusCode.OK;
                }
                else if (request.HttpMethod == "POST" && path.EndsWith("/notified", StringComparison.OrdinalIgnoreCase))
                {
                    response.StatusCode = (int)HttpStatusCode.OK;
                }
                else if (request.HttpMethod == "POST" && request.Url.Port == 5050 && Regex.IsMatch(path, "^/qss/task/[^/]+/start/synchronous$"))
                {
                    // The scheduler starts the task and answers the new execution session's id.
                    var session = Encoding.UTF8.GetBytes("\"" + Guid.NewGuid() + "\"");
                    response.OutputStream.Write(session, 0, session.Length);
                }
                else if (request.HttpMethod == "POST" && request.Url.Port == 5050 && Regex.IsMatch(path, "^/qss/task/[^/]+/(start|stop)$"))
                {
                    response.StatusCode = (int)HttpStatusCode.NoContent;
                }
                else
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                }
                Console.WriteLine($"{request.HttpMethod} {request.Url} -> {response.StatusCode} {body}");
            }
        }
    }
}
