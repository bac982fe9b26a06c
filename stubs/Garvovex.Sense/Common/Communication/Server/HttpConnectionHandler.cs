// Stand-in for the maker's HTTP server layer (Garvovex.Sense.Common.Communication.Server): a listener that hands
// each request to the request handler registered for the longest matching path (static content, certificate
// password page), and the helpers the handlers use to answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Garvovex.Sense.Common.Communication.Server
{
    public interface IRequestHandler
    {
        void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording);
    }

    public class RequestHandler : IRequestHandler
    {
        private readonly Action<IHttpListenerRequestWrapper, IHttpListenerResponseWrapper, IHttpRecording> _handler;

        public RequestHandler(Action<IHttpListenerRequestWrapper, IHttpListenerResponseWrapper, IHttpRecording> handler)
        {
            _handler = handler;
        }

        public void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            _handler(httpRequest, httpResponse, httpRecording);
        }
    }

    public interface IHttpConnectionHandler : IDisposable
    {
        IDictionary<string, IRequestHandler> RequestHandlers { get; }
        void Start();
        void Stop();
    }

    public interface IHttpConnectionHandlerFactory
    {
        IHttpConnectionHandler Create(string connectionName, string name, string prefix, IDictionary<string, IRequestHandler> requestHandlers, int threadingFactorPerCore);
    }

    public class HttpConnectionHandlerFactory : IHttpConnectionHandlerFactory
    {
        private readonly IHttpRecorder _recorder;

        public HttpConnectionHandlerFactory(IHttpRecorder recorder = null)
        {
            _recorder = recorder;
        }

        public IHttpConnectionHandler Create(string connectionName, string name, string prefix, IDictionary<string, IRequestHandler> requestHandlers, int threadingFactorPerCore)
        {
            return new HttpConnectionHandler(name, prefix, requestHandlers, threadingFactorPerCore, _recorder);
        }
    }

    public class HttpConnectionHandler : IHttpConnectionHandler
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _name;
        private readonly SemaphoreSlim _slots;
        private readonly IHttpRecorder _recorder;
        private readonly Func<HttpListenerContext, Task> _dispatch;

        public HttpConnectionHandler(string name, string prefix, IDictionary<string, IRequestHandler> requestHandlers, int threadingFactorPerCore, IHttpRecorder recorder = null)
            : this(name, prefix, threadingFactorPerCore, recorder, null)
        {
            RequestHandlers = requestHandlers ?? new Dictionary<string, IRequestHandler>();
        }

        /// <summary>For listeners that dispatch themselves (the REST engine).</summary>
        internal HttpConnectionHandler(string name, string prefix, int threadingFactorPerCore, IHttpRecorder recorder, Func<HttpListenerContext, Task> dispatch)
        {
            _name = name;
            _recorder = recorder;
            _dispatch = dispatch;
            _slots = new SemaphoreSlim(Math.Max(1, threadingFactorPerCore) * Environment.ProcessorCount * 4);
            Prefix = ListenerSettings.AdjustPrefix(prefix);
            _listener.Prefixes.Add(Prefix);
            RequestHandlers = new Dictionary<string, IRequestHandler>();
        }

        public string Prefix { get; }
        public IDictionary<string, IRequestHandler> RequestHandlers { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            if (_listener.IsListening) _listener.Stop();
        }

        public void Dispose()
        {
            Stop();
            ((IDisposable)_listener).Dispose();
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }

                await _slots.WaitAsync().ConfigureAwait(false);
                var _ = Task.Run(async () =>
                {
                    try
                    {
                        if (_dispatch != null) await _dispatch(context).ConfigureAwait(false);
                        else Dispatch(context);
                    }
                    finally
                    {
                        _slots.Release();
                    }
                });
            }
        }

        private void Dispatch(HttpListenerContext context)
        {
            var request = new HttpListenerRequestWrapper(context.Request);
            var response = new HttpListenerResponseWrapper(context.Response);
            var recording = _recorder?.Begin(_name, request);
            try
            {
                var path = context.Request.Url.AbsolutePath;
                var handler = RequestHandlers
                    .Where(h => path.StartsWith(h.Key, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(h => h.Key.Length)
                    .Select(h => h.Value)
                    .FirstOrDefault();
                if (handler == null)
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                }
                else
                {
                    handler.HandleRequest(request, response, recording);
                }
            }
            catch (Exception exception)
            {
                // A handler that fails before answering leaves its BackendException's status, else 500; one that
                // already answered keeps its reply.
                if (!response.IsClosed)
                {
                    var status = exception is Garvovex.Sense.Common.Exceptions.BackendException backendException ? backendException.StatusCode : HttpStatusCode.InternalServerError;
                    try { response.StatusCode = (int)status; } catch (InvalidOperationException) { }
                }
            }
            finally
            {
                response.Close();
                _recorder?.End(recording, response);
                request.Context.Dispose();
            }
        }

        /// <summary>Writes a text body (UTF-8) and ends the response; the body goes into the recording too.</summary>
        public static void WriteResponse(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
            if (string.IsNullOrEmpty(httpResponse.ContentType) && string.IsNullOrEmpty(httpResponse.Headers["Content-Type"]))
            {
                httpResponse.ContentType = "text/plain; charset=utf-8";
            }
            httpResponse.ContentLength64 = bytes.Length;
            if (httpRecording != null)
            {
                httpRecording.Response.Body = body;
            }
            if (!string.Equals(httpRequest.HttpMethod, "HEAD", StringComparison.OrdinalIgnoreCase))
            {
                httpResponse.OutputStream.Write(bytes, 0, bytes.Length);
            }
            httpResponse.Close();
        }
    }
}
