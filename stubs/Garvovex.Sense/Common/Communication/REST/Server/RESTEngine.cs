// Stand-in for the maker's REST framework (Garvovex.Sense.Common.Communication.REST.Server): a REST engine over
// System.Net.HttpListener. A request below the base path is matched to a mapped method (path, {x} placeholders, HTTP
// method), the call context is filled from the headers through ICallContextInitializer, the implementing class is
// resolved from Autofac in a lifetime scope of its own, path/query values and the JSON (or file) body are bound to
// the parameters by name and type (a JSON body read as its type declares it), and the result goes back as JSON shaped
// by the contract resolver factory (or as a file). BackendException answers with its status code and a JSON body;
// other exceptions answer 500 and are logged. Methods marked for the audit activity log get their audit entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Garvovex.Sense.Common.Communication.REST.Configuration;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Localization;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Serialization.ContractResolver;
using Garvovex.Sense.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public interface IRESTEngineFactory
    {
        IRESTEngine Create(string basePath, int port, string connectionName, bool https, string temporaryPath = null);
    }

    public class RESTEngineFactory : IRESTEngineFactory
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IHttpRecorder _recorder;

        public RESTEngineFactory(ILifetimeScope lifetimeScope, IHttpRecorder recorder = null)
        {
            _lifetimeScope = lifetimeScope;
            _recorder = recorder;
        }

        public IRESTEngine Create(string basePath, int port, string connectionName, bool https, string temporaryPath = null)
        {
            return new RESTEngine(_lifetimeScope, basePath, port, connectionName, https, temporaryPath, _recorder);
        }
    }

    public class RESTEngine : IRESTEngine
    {
        private const string JsonContentType = "application/json; charset=utf-8";

        private readonly ILifetimeScope _lifetimeScope;
        private readonly string _connectionName;
        private readonly bool _https;
        private readonly string _temporaryPath;
        private readonly IHttpRecorder _recorder;
        private HttpConnectionHandler _connection;

        /// <summary>Whether services add the generated about/api endpoints to their engines.</summary>
        public static bool GenerateAboutAPIEndpoints { get; set; } = true;

        public RESTEngine(ILifetimeScope lifetimeScope, string basePath, int port, string connectionName, bool https, string temporaryPath = null, IHttpRecorder recorder = null)
        {
            _lifetimeScope = lifetimeScope;
            BasePath = ParsedMethod.NormalizePath(basePath);
            Port = port;
            _connectionName = connectionName;
            _https = https;
            _temporaryPath = string.IsNullOrEmpty(temporaryPath) ? Path.GetTempPath() : temporaryPath;
            _recorder = recorder;
            Configuration = new RESTEngineConfiguration(BasePath);
        }

        public RESTEngineConfiguration Configuration { get; }
        public string BasePath { get; }
        public int Port { get; }
        public bool IsStarted => _connection != null;
        /// <summary>The listener prefix in use once started (after the HttpListenerHost/HttpListenerScheme settings).</summary>
        public string Prefix => _connection?.Prefix;

        public void Start()
        {
            if (_connection != null) return;
            var connection = new HttpConnectionHandler(_connectionName, ListenerSettings.BuildPrefix(_https, Port, BasePath), 2, _recorder, HandleAsync);
            connection.Start();
            _connection = connection;
        }

        public void Stop()
        {
            _connection?.Dispose();
            _connection = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private Task HandleAsync(HttpListenerContext context)
        {
            var request = new HttpListenerRequestWrapper(context.Request);
            var response = new HttpListenerResponseWrapper(context.Response);
            var recording = _recorder?.Begin(_connectionName, request);
            try
            {
                Handle(request, response, recording);
            }
            finally
            {
                response.Close();
                _recorder?.End(recording, response);
                request.Context.Dispose();
            }
            return Task.CompletedTask;
        }

        private void Handle(IHttpListenerRequestWrapper request, IHttpListenerResponseWrapper response, IHttpRecording recording)
        {
            var culture = request.GetCultureInfo();
            Monitoring.RestPerformanceCounterPool.Increment(Monitoring.RestPerformanceCounterPool.Requests);
            try
            {
                if (!TryRoute(request, out var parsedRequest, out var routeStatus))
                {
                    WriteJson(request, response, recording, (int)routeStatus, JsonConvert.SerializeObject(routeStatus == HttpStatusCode.NotFound
                        ? "No resource at " + request.Url.AbsolutePath
                        : "Method " + request.HttpMethod + " not allowed on " + request.Url.AbsolutePath));
                    return;
                }
                if (Configuration.MethodLimiter != null && !Configuration.MethodLimiter.IsMethodAvailable(parsedRequest))
                {
                    WriteJson(request, response, recording, (int)HttpStatusCode.NotFound, JsonConvert.SerializeObject("Method not available on this node"));
                    return;
                }
                Invoke(parsedRequest, request, response, recording);
            }
            catch (Exception exception)
            {
                if (!(exception is BackendException) && _lifetimeScope.TryResolve(out IQSLogManager logManager))
                {
                    logManager.GetLogger(Facility.System, typeof(RESTEngine)).Error(request.HttpMethod + " " + request.Url.AbsolutePath + " failed: " + exception.Message, exception);
                }
                WriteError(request, response, recording, exception, culture);
            }
        }

        private bool TryRoute(IHttpListenerRequestWrapper request, out ParsedRequest parsedRequest, out HttpStatusCode status)
        {
            parsedRequest = null;
            status = HttpStatusCode.NotFound;
            var path = request.Url.AbsolutePath;
            if (BasePath.Length > 0)
            {
                if (!path.StartsWith(BasePath, StringComparison.OrdinalIgnoreCase) || (path.Length > BasePath.Length && path[BasePath.Length] != '/')) return false;
                path = path.Substring(BasePath.Length);
            }
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();

            List<ParsedMethod> methods;
            lock (Configuration.ParsedMethods.Methods)
            {
                methods = Configuration.ParsedMethods.Methods.ToList();
            }

            var candidates = methods
                .Select(m => new { Method = m, Values = m.Match(segments, out var score), Score = score })
                .Where(c => c.Values != null)
                .ToList();
            if (candidates.Count == 0) return false;

            var matching = candidates
                .Where(c => string.Equals(c.Method.HTTPMethod.ToString(), request.HttpMethod, StringComparison.OrdinalIgnoreCase))
                .Where(c => PathValuesFit(c.Method, c.Values))
                .OrderByDescending(c => c.Score, StringComparer.Ordinal)
                .FirstOrDefault();
            if (matching == null)
            {
                status = candidates.Any(c => string.Equals(c.Method.HTTPMethod.ToString(), request.HttpMethod, StringComparison.OrdinalIgnoreCase))
                    ? HttpStatusCode.NotFound
                    : HttpStatusCode.MethodNotAllowed;
                return false;
            }
            parsedRequest = new ParsedRequest(matching.Method, matching.Values, request);
            return true;
        }

        /// <summary>A {x} value must convert to its parameter's type, so "/app/full" is not taken for "/app/{id}".</summary>
        private static bool PathValuesFit(ParsedMethod method, IDictionary<string, string> values)
        {
            foreach (var value in values)
            {
                var parameter = FindParameter(method.Method, value.Key);
                if (parameter == null) continue;
                try
                {
                    ConvertValue(value.Value, parameter.ParameterType);
                }
                catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is OverflowException || exception is JsonException)
                {
                    return false;
                }
            }
            return true;
        }

        private static ParameterInfo FindParameter(MethodInfo method, string name)
        {
            return method.GetParameters().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private void Invoke(ParsedRequest parsedRequest, IHttpListenerRequestWrapper request, IHttpListenerResponseWrapper response, IHttpRecording recording)
        {
            var parsedMethod = parsedRequest.ParsedMethod;
            using (var scope = _lifetimeScope.BeginLifetimeScope())
            {
                if (scope.TryResolve(out ICallContextInitializer initializer))
                {
                    initializer.Initialize(request);
                }
                scope.TryResolve(out ICallContext callContext);
                if (callContext?.TraceValue != null && string.IsNullOrEmpty(callContext.TraceValue.Repository))
                {
                    callContext.TraceValue.Repository = Guid.NewGuid().ToString();
                }

                var contractResolver = scope.TryResolve(out IContractResolverFactory resolverFactory) ? resolverFactory.Create(parsedRequest) : null;
                var serializerSettings = new JsonSerializerSettings();
                if (contractResolver != null) serializerSettings.ContractResolver = contractResolver;

                // A request body is read whole, as its type declares it; the factory's resolver shapes the answer.
                var arguments = BindArguments(parsedRequest, request, recording);
                var target = parsedMethod.Method.IsStatic ? null : scope.Resolve(parsedMethod.ResourceType);
                if (parsedMethod.Attribute.CanPartialUpdate)
                {
                    ApplyPartialUpdate(parsedRequest, target, arguments);
                }

                object result;
                try
                {
                    result = InvokeMethod(parsedMethod.Method, target, arguments);
                }
                catch (Exception exception)
                {
                    WriteAuditEntry(scope, parsedMethod, target, callContext, exception);
                    throw;
                }
                WriteAuditEntry(scope, parsedMethod, target, callContext, null);

                if (callContext?.AdditionalInfo != null)
                {
                    foreach (var info in callContext.AdditionalInfo.Where(i => i.Value != null))
                    {
                        try
                        {
                            response.Headers[info.Key] = info.Value;
                        }
                        catch (ArgumentException)
                        {
                            // Header values must be plain printable ASCII; other text goes percent-encoded.
                            response.Headers[info.Key] = Uri.EscapeDataString(info.Value);
                        }
                    }
                }

                if (result is FileDownloadInfo file)
                {
                    WriteFile(request, response, file);
                }
                else if (parsedMethod.Method.ReturnType == typeof(void))
                {
                    response.StatusCode = (int)HttpStatusCode.NoContent;
                }
                else
                {
                    var json = JsonConvert.SerializeObject(result, parsedMethod.Method.ReturnType, serializerSettings);
                    WriteJson(request, response, recording, (int)HttpStatusCode.OK, json);
                }
            }
        }

        /// <summary>
        /// A method marked [RESTMethodLogging(AuditActivityLog = true)] gets its audit activity entry once it has returned or
        /// failed: the object id/name and success info the method left in the call context, the route and the use case.
        /// </summary>
        private void WriteAuditEntry(ILifetimeScope scope, ParsedMethod parsedMethod, object target, ICallContext callContext, Exception exception)
        {
            var method = parsedMethod.Method;
            if (target != null && method.DeclaringType.IsInterface)
            {
                var map = target.GetType().GetInterfaceMap(method.DeclaringType);
                method = map.TargetMethods[Array.IndexOf(map.InterfaceMethods, method)];
            }
            var logging = method.GetCustomAttribute<RESTMethodLoggingAttribute>();
            if (logging == null || !logging.AuditActivityLog || logging.ManualLogging
                || !scope.TryResolve(out ILogMaster logMaster) || !scope.TryResolve(out IQSLogManager logManager)) return;

            var additionalInfo = callContext?.AdditionalInfo ?? new Dictionary<string, string>();
            string Info(string key) => additionalInfo.TryGetValue(key, out var value) ? value : null;
            var statusCode = exception == null ? 0 : (int)((exception as BackendException)?.StatusCode ?? HttpStatusCode.InternalServerError);
            logMaster.AddAuditActivityLogging(logManager, method.DeclaringType, callContext, Info(LogMaster.ObjectIdInfo), Info(LogMaster.ObjectNameInfo),
                BasePath + parsedMethod.Route, logging.UseCase, statusCode, exception == null ? "Success" : exception.Message, Info(LogMaster.SuccessInfo),
                exception, exception != null, exception == null ? QSLogLevel.Info : QSLogLevel.Error);
        }

        private object[] BindArguments(ParsedRequest parsedRequest, IHttpListenerRequestWrapper request, IHttpRecording recording)
        {
            var parsedMethod = parsedRequest.ParsedMethod;
            var attribute = parsedMethod.Attribute;
            var query = request.QueryString;
            var parameters = parsedMethod.Method.GetParameters();
            var arguments = new object[parameters.Length];

            for (var i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                if (attribute.BodyParameter != null && string.Equals(parameter.Name, attribute.BodyParameter, StringComparison.OrdinalIgnoreCase))
                {
                    arguments[i] = attribute.BodyIsFile
                        ? SaveFileBody(request, attribute)
                        : ReadJsonBody(parsedRequest, request, recording, parameter);
                    continue;
                }

                string raw = null;
                var found = parsedRequest.PathValues.TryGetValue(parameter.Name, out raw);
                if (!found)
                {
                    var queryKey = parsedMethod.QueryParameters.FirstOrDefault(q => string.Equals(q.Value, parameter.Name, StringComparison.OrdinalIgnoreCase)).Key;
                    raw = queryKey != null ? query[queryKey] : null;
                    found = raw != null;
                }

                if (found)
                {
                    try
                    {
                        arguments[i] = ConvertValue(raw, parameter.ParameterType);
                    }
                    catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is OverflowException || exception is JsonException)
                    {
                        throw BackendException.BadRequest(() => "Invalid value for parameter " + parameter.Name + ": " + raw, exception);
                    }
                }
                else
                {
                    arguments[i] = parameter.HasDefaultValue ? parameter.DefaultValue : DefaultOf(parameter.ParameterType);
                }
            }
            return arguments;
        }

        /// <summary>
        /// A CanPartialUpdate body may carry only the changed fields: they are laid over the stored item, read through
        /// the resource's GET method on the same route, so the method gets the whole item. A list in the body is the
        /// item's whole list: it replaces the stored one instead of being appended to it (a stored item it names by id is
        /// filled in, see WholeListConverter).
        /// </summary>
        private void ApplyPartialUpdate(ParsedRequest parsedRequest, object target, object[] arguments)
        {
            var parsedMethod = parsedRequest.ParsedMethod;
            var bodyIndex = Array.FindIndex(parsedMethod.Method.GetParameters(), p => string.Equals(p.Name, parsedMethod.Attribute.BodyParameter, StringComparison.OrdinalIgnoreCase));
            var body = bodyIndex >= 0 ? parsedRequest.Body : null;
            if (body == null) return;

            ParsedMethod getMethod;
            lock (Configuration.ParsedMethods.Methods)
            {
                getMethod = Configuration.ParsedMethods.Methods.FirstOrDefault(m =>
                    m.ResourceType == parsedMethod.ResourceType && m.HTTPMethod == HTTPMethod.GET
                    && m.Method.ReturnType == parsedMethod.Method.GetParameters()[bodyIndex].ParameterType
                    && m.PathParts.Select(p => p.IsParameter ? "{" + p.Value.ToLowerInvariant() + "}" : p.Value.ToLowerInvariant())
                        .SequenceEqual(parsedMethod.PathParts.Select(p => p.IsParameter ? "{" + p.Value.ToLowerInvariant() + "}" : p.Value.ToLowerInvariant())));
            }
            if (getMethod == null) return;

            var getArguments = BindArguments(new ParsedRequest(getMethod, parsedRequest.PathValues, parsedRequest.Request), parsedRequest.Request, null);
            var current = InvokeMethod(getMethod.Method, getMethod.Method.IsStatic ? null : target, getArguments);
            if (current != null)
            {
                JsonConvert.PopulateObject(body, current, new JsonSerializerSettings { Converters = { new WholeListConverter() } });
                arguments[bodyIndex] = current;
            }
        }

        /// <summary>
        /// Reads a list into a new list of its type, so the list it would be added to stays as it was. An item with the id
        /// of a stored item fills in that stored item (what it leaves out, e.g. a secret GET does not show, keeps its stored
        /// value); any other item is built new.
        /// </summary>
        private class WholeListConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType.IsGenericType && !objectType.IsInterface && typeof(IList).IsAssignableFrom(objectType);

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                var list = (IList)Activator.CreateInstance(objectType);
                var itemType = objectType.GetGenericArguments()[0];
                var id = (serializer.ContractResolver.ResolveContract(itemType) as JsonObjectContract)?.Properties.GetClosestMatchProperty("id");
                foreach (var token in JArray.Load(reader))
                {
                    var key = id != null && token is JObject item && item[id.PropertyName]?.Type != JTokenType.Null
                        ? item[id.PropertyName]?.ToObject(id.PropertyType, serializer) : null;
                    var stored = key == null ? null : (existingValue as IEnumerable)?.Cast<object>().FirstOrDefault(s => Equals(id.ValueProvider.GetValue(s), key));
                    if (stored != null)
                        serializer.Populate(token.CreateReader(), stored);
                    list.Add(stored ?? token.ToObject(itemType, serializer));
                }
                return list;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        private static object InvokeMethod(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                throw;
            }
        }

        private static object ReadJsonBody(ParsedRequest parsedRequest, IHttpListenerRequestWrapper request, IHttpRecording recording, ParameterInfo parameter)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            parsedRequest.Body = body;
            if (recording != null) recording.Request.Body = body;
            if (string.IsNullOrWhiteSpace(body))
            {
                return parameter.HasDefaultValue ? parameter.DefaultValue : DefaultOf(parameter.ParameterType);
            }
            try
            {
                return JsonConvert.DeserializeObject(body, parameter.ParameterType);
            }
            catch (JsonException exception)
            {
                throw BackendException.BadRequest(() => "Invalid JSON body: " + exception.Message, exception);
            }
        }

        /// <summary>Keeps the uploaded file in the engine's temporary folder and passes its path.</summary>
        private string SaveFileBody(IHttpListenerRequestWrapper request, RESTMethodAttribute attribute)
        {
            if (!IsAcceptable(request.ContentType, attribute.AcceptableFileContentTypes))
            {
                throw BackendException.Status(HttpStatusCode.UnsupportedMediaType, () => "Unsupported file content type: " + request.ContentType);
            }
            Directory.CreateDirectory(_temporaryPath);
            var path = Path.Combine(_temporaryPath, Guid.NewGuid().ToString("N") + ".upload");
            using (var file = File.Create(path))
            {
                request.InputStream.CopyTo(file);
            }
            return path;
        }

        private static readonly Dictionary<FileContentType, string[]> _fileContentTypes = new Dictionary<FileContentType, string[]>
        {
            { FileContentType.QVF, new[] { "application/vnd.garvovex.sense.app" } },
            { FileContentType.GARVOVEX_SENSE_APP, new[] { "application/vnd.garvovex.sense.app" } },
            { FileContentType.GARVOVEX_VIEW_APP, new[] { "application/vnd.garvovex.view.app" } },
            { FileContentType.ZIP, new[] { "application/zip", "application/x-zip-compressed" } },
            { FileContentType.Excel2007, new[] { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" } },
            { FileContentType.Undefined, new[] { "application/octet-stream" } }
        };

        /// <summary>ALL and AnyFile take any file; Undefined takes a body without a specific type.</summary>
        private static bool IsAcceptable(string contentType, FileContentType[] acceptable)
        {
            if (acceptable == null || acceptable.Length == 0 || acceptable.Contains(FileContentType.ALL) || acceptable.Contains(FileContentType.AnyFile)) return true;
            var mediaType = (contentType ?? string.Empty).Split(';')[0].Trim();
            if (mediaType.Length == 0) return acceptable.Contains(FileContentType.Undefined);
            return acceptable.Any(type => _fileContentTypes.TryGetValue(type, out var types) && types.Contains(mediaType, StringComparer.OrdinalIgnoreCase));
        }

        internal static object ConvertValue(string raw, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                return string.IsNullOrEmpty(raw) ? null : ConvertValue(raw, underlying);
            }
            if (type == typeof(string) || type == typeof(object)) return raw;
            if (type == typeof(Guid)) return Guid.Parse(raw);
            if (type == typeof(bool)) return bool.Parse(raw);
            if (type.IsEnum) return Enum.Parse(type, raw, true);
            if (type == typeof(DateTime)) return DateTime.Parse(raw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(DateTimeOffset)) return DateTimeOffset.Parse(raw, CultureInfo.InvariantCulture);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(raw, CultureInfo.InvariantCulture);
            if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);

            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
            if (element != null && !raw.TrimStart().StartsWith("[", StringComparison.Ordinal))
            {
                var items = raw.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => ConvertValue(item.Trim(), element)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray || type.IsAssignableFrom(array.GetType()) ? array : Activator.CreateInstance(type, array);
            }
            var converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(typeof(string))) return converter.ConvertFromInvariantString(raw);
            return JsonConvert.DeserializeObject(raw, type);
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static void WriteJson(IHttpListenerRequestWrapper request, IHttpListenerResponseWrapper response, IHttpRecording recording, int statusCode, string json)
        {
            response.StatusCode = statusCode;
            response.ContentType = JsonContentType;
            HttpConnectionHandler.WriteResponse(request, response, recording, json);
        }

        private static void WriteFile(IHttpListenerRequestWrapper request, IHttpListenerResponseWrapper response, FileDownloadInfo file)
        {
            if (file.FilePath == null || !File.Exists(file.FilePath))
            {
                throw BackendException.NotFound(() => "File not found");
            }
            response.StatusCode = (int)HttpStatusCode.OK;
            response.ContentType = file.ContentType ?? "application/octet-stream";
            response.Headers["Content-Disposition"] = Garvovex.Sense.Communication.Communication.HttpConstants.GenerateContentDispositionValue(file.FileName ?? Path.GetFileName(file.FilePath));
            using (var stream = File.OpenRead(file.FilePath))
            {
                response.ContentLength64 = stream.Length;
                if (!string.Equals(request.HttpMethod, "HEAD", StringComparison.OrdinalIgnoreCase))
                {
                    stream.CopyTo(response.OutputStream);
                }
            }
            response.Close();
        }

        private static void WriteError(IHttpListenerRequestWrapper request, IHttpListenerResponseWrapper response, IHttpRecording recording, Exception exception, CultureInfo culture)
        {
            Monitoring.RestPerformanceCounterPool.Increment(Monitoring.RestPerformanceCounterPool.FailedRequests);
            if (response is HttpListenerResponseWrapper wrapper && wrapper.IsClosed) return;
            int statusCode;
            string body;
            if (exception is BackendException backendException)
            {
                statusCode = (int)backendException.StatusCode;
                backendException.SetLogValues(response);
                body = backendException.GetResponseBody(culture);
            }
            else
            {
                statusCode = (int)HttpStatusCode.InternalServerError;
                body = JsonConvert.SerializeObject(exception.Message);
            }
            try
            {
                WriteJson(request, response, recording, statusCode, body);
            }
            catch (InvalidOperationException)
            {
                // Headers were already sent; the reply ends as it is.
            }
        }
    }
}
