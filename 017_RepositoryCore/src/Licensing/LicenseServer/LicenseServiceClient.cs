/*
 * Client for a licenses REST service. Each public method maps to one fixed path and goes through a
 * verb helper (Put, Get, Post, Delete), which names the accepted and expected-error status codes
 * and supplies a lambda that calls the matching REST client method. MakeRequest gives every call a
 * fresh request id, puts it in the headers and trace logs, and logs the request before and the
 * response after the call. InnerMakeRequest resolves the service URL, sends the request and turns
 * the outcome into a LicenseClientResponse. Exceptions raised while sending or reading are caught
 * there and returned inside the response rather than rethrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseServiceClient : ILicenseServiceClient
    {
        /// <summary>
        /// Used only when trace-logging request payloads, so enum values appear by name rather than
        /// by number.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings { Converters = new[] { new StringEnumConverter() } };
        private readonly IQSLog _systemLog;
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IBaseRESTClientFactory _baseRestClientFactory;
        private readonly IDnsHandler _dnsHandler;
        private readonly ILicenseResponseValidator _licenseResponseValidator;
        private const string GET_VERB = "GET";
        private const string PUT_VERB = "PUT";
        private const string POST_VERB = "POST";
        private const string DELETE_VERB = "DELETE";
        private const string LICENSES_DEFINITION_PATH = "/v1/licenses/definition";
        private const string LICENSES_OVERVIEW_PATH = "/v1/licenses/overview";
        private const string LICENSES_ALLOTMENTS_PRIORITIZED_PATH = "/v1/licenses/allotments/prioritized";
        private const string LICENSES_ASSIGNMENTS_LIST_PATH = "/v1/licenses/assignments/list";
        private const string LICENSES_ASSIGNMENTS_FULLSYNC_PATH = "/v1/licenses/assignments/fullsync";

        /// <summary>
        /// The System-facility logger is passed to the trace logger as the sink for every trace
        /// line this client writes.
        /// </summary>
        public LicenseServiceClient(IQSLogManager logManager, ITraceLogger<TraceLogFacility> traceLogger, IBaseRESTClientFactory baseRestClientFactory, IDnsHandler dnsHandler, ILicenseResponseValidator licenseResponseValidator)
        {
            _systemLog = logManager.GetLogger(Facility.System, GetType());
            _traceLogger = traceLogger;
            _baseRestClientFactory = baseRestClientFactory;
            _dnsHandler = dnsHandler;
            _licenseResponseValidator = licenseResponseValidator;
        }

        public LicenseClientResponse<LicenseOverview> GetOverview()
        {
            return Get<LicenseOverview>(LICENSES_OVERVIEW_PATH);
        }
        
        public LicenseClientResponse<LicenseDefinition> GetLicense() 
        {
            return Get<LicenseDefinition>(LICENSES_DEFINITION_PATH);
        }

        public LicenseClientResponse<LicenseDefinition> SetLicense(string key)
        {
            // The body is built as a raw JSON string. In TraceLogRequest, this verb and path pair
            // is the one whose payload is logged as redacted, which keeps the key out of the trace
            // log.
            return Put<LicenseDefinition>($@"{{ ""key"" : ""{key}""}}", LICENSES_DEFINITION_PATH);
        }

        /// <summary>
        /// An anonymous user is sent with an empty subject instead of a user name.
        /// </summary>
        public LicenseClientResponse<LicenseAllotmentResponse> GetPrioritizedAllotments(User user, params string[] allotmentNames)
        {
            var allotmentRequest = new LicenseAllotmentRequest
            {
                Subject = user.IsAnonymous() ? string.Empty : user.UserName(),
                Requests = allotmentNames
            };

            // 403 Forbidden is the expected error code. If the REST client throws a WebException
            // carrying 403 and a readable LicenseError body, HandleException returns that error
            // with its status code instead of an exception.
            return Post<LicenseAllotmentResponse, LicenseAllotmentRequest>(allotmentRequest, HttpStatusCode.OK, HttpStatusCode.Forbidden, LICENSES_ALLOTMENTS_PRIORITIZED_PATH);
        }

        public LicenseClientResponse<LicenseAssignmentResponse> GetAssignments(int skip, int take, string type)
        {
            // Format.AsInvariant keeps the numbers culture-independent. For example, skip 20, take
            // 10, type "x" gives "/v1/licenses/assignments/list?limit=10&skip=20&type=x&sort=id".
            return Get<LicenseAssignmentResponse>(Format.AsInvariant($"{LICENSES_ASSIGNMENTS_LIST_PATH}?limit={take}&skip={skip}&type={type}&sort=id"));
        }

        public LicenseClientResponse<LicenseAssignment[]> PostAssignments(LicenseAssignmentInRequest[] assignments)
        {
            return Post<LicenseAssignment[], LicenseAssignmentInRequest[]>(assignments, HttpStatusCode.OK, null, LICENSES_ASSIGNMENTS_LIST_PATH);
        }

        public LicenseClientResponse<LicenseAssignment[]> DeleteAssignments(LicenseAssignmentInRequest[] assignments)
        {
            return Delete<LicenseAssignment[], LicenseAssignmentInRequest[]>(assignments, LICENSES_ASSIGNMENTS_LIST_PATH);
        }

        public LicenseClientResponse<string> TriggerFullSync()
        {
            // Sends no body and accepts only 204 NoContent. An empty 204 reply yields a response
            // with no data and no error.
            return Post<string, object>(null, HttpStatusCode.NoContent, null, LICENSES_ASSIGNMENTS_FULLSYNC_PATH);
        }

        private IBaseRESTClient CreateRestClient()
        {
            // A new client and URL are built for each request, because InnerMakeRequest calls this
            // on every call. The host comes from the DNS lookup for the local machine.
            return _baseRestClientFactory.Create(URLGenerator.GetDefaultServiceURL(ServiceType.Licenses, _dnsHandler.FindDnsMachineForLocalhost()));
        }

        private LicenseClientResponse<T> Put<T>(string content, string path)
        {
            // Accepts both 200 and 201. The REST client's last argument is fixed at false here,
            // whereas Post and Delete compute it from the payload type.
            return MakeRequest<T>(
                PUT_VERB,
                path,
                content,
                new[] { HttpStatusCode.OK, HttpStatusCode.Created },
                null,
                (client, uriSuffix, payload, headers) => client.Put(uriSuffix, payload, headers, null, false));
        }
        private LicenseClientResponse<T> Get<T>(string path)
        {
            return MakeRequest<T>(
                GET_VERB,
                path,
                null,
                new[] { HttpStatusCode.OK },
                null,
                (client, uriSuffix, payload, headers) => client.Get(uriSuffix, headers));
        }

        private LicenseClientResponse<TResponse> Post<TResponse, TRequest>(TRequest content, HttpStatusCode acceptedStatusCode, HttpStatusCode? expectedErrorStatusCode, string path)
        {
            // A single optional error code becomes a one-element array, or null, to match the
            // array form MakeRequest takes.
            var expectedErrorStatusCodes = expectedErrorStatusCode != null
                ? new[] { expectedErrorStatusCode.Value }
                : null;

            return MakeRequest<TResponse>(
                POST_VERB,
                path,
                content,
                new[] { acceptedStatusCode },
                expectedErrorStatusCodes,
                (client, uriSuffix, payload, headers) => client.Post(uriSuffix, payload, headers, null, typeof(TRequest) != typeof(string)));
        }

        private LicenseClientResponse<TResponse> Delete<TResponse, TRequest>(TRequest content, string path)
        {
            return MakeRequest<TResponse>(
                DELETE_VERB,
                path,
                content,
                new[] { HttpStatusCode.OK },
                null,
                (client, uriSuffix, payload, headers) => client.Delete(uriSuffix, payload, headers, null, typeof(TRequest) != typeof(string)));
        }

        /// <summary>
        /// Adapts one REST client method to a common signature, so MakeRequest and InnerMakeRequest
        /// handle every verb the same way.
        /// </summary>
        private delegate IRestResponse MakeRestRequest(IBaseRESTClient client, string path, object payload, IDictionary<string, string> headers);

        private LicenseClientResponse<T> MakeRequest<T>(string verb, string path, object content, HttpStatusCode[] acceptedStatusCodes, HttpStatusCode[] expectedErrorStatusCodes, MakeRestRequest makeRestRequest)
        {
            // The same id goes into the headers, both trace lines and the validator call, so a
            // request can be matched to its response in the logs.
            var requestId = Guid.NewGuid().ToString();
            var requestHeaders = CreateRequestHeaders(requestId);

            TraceLogRequest(requestId, verb, path, content, requestHeaders);

            var result = InnerMakeRequest<T>(requestId, verb, path, content, requestHeaders, acceptedStatusCodes, expectedErrorStatusCodes, makeRestRequest);

            TraceLogResponse(requestId, result);

            return result;
        }

        private LicenseClientResponse<T> InnerMakeRequest<T>(string requestId, string verb, string path, object content, IDictionary<string, string> headers, HttpStatusCode[] acceptedStatusCodes, HttpStatusCode[] expectedErrorStatusCodes, MakeRestRequest makeRestRequest)
        {
            // Created outside the try, so a failure while building the client or resolving the URL
            // reaches the caller instead of being wrapped.
            var restClient = CreateRestClient();
            string responseString = null;

            try
            {
                var response = makeRestRequest(restClient, path, content, headers);
                // No response at all becomes a no-connection error carrying status 500, with no
                // body.
                if (!response.GotResponse)
                {                    
                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException(QRS.repository_core_licensing_licenseserverfacade_no_connection, HttpStatusCode.InternalServerError));
                }

                // The body is read before status checks, so every later branch and the
                // LicenseClientException catch can return the raw text.
                responseString = GetResponseString(response);
                // Validation runs for 200 and 201 before the accepted-code check, so it also
                // covers a 201 on a verb that accepts only 200.
                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                {
                    _licenseResponseValidator.Validate(verb, path, requestId, response, responseString);
                }

                // A status outside the accepted list is treated as an error, and the body is read
                // as a LicenseError. If that deserialization throws, the generic catch sends it to
                // HandleException.
                if (!acceptedStatusCodes.Contains(response.StatusCode))
                {
                    var licenseError = (LicenseError)restClient.Deserialize(responseString, typeof(LicenseError));
                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException($"Unexpected status code {response.StatusCode} when requesting {verb} {path}", response.StatusCode),
                                                        responseString,
                                                        licenseError);
                }

                // Only reachable when 204 is accepted. A 204 with any body text is reported as an
                // error rather than ignored.
                if (response.StatusCode.Equals(HttpStatusCode.NoContent))
                {
                    return string.IsNullOrEmpty(responseString)
                        ? new LicenseClientResponse<T>(verb, path, (LicenseError)null, null, response.StatusCode)
                        : new LicenseClientResponse<T>(verb,
                            path,
                            new LicenseClientException($"Unexpected non-empty response with status code {response.StatusCode} when requesting {verb} {path}"),
                            responseString) ;
                }
                
                if (!TryDeserialize<T>(restClient, responseString, out var deserialized, out var exception))
                {
                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException($"Could not deserialize the response with status code {response.StatusCode} when requesting {verb} {path}", response.StatusCode, exception),
                                                        responseString);
                }

                // A body that deserializes to null, such as an empty string or the literal null,
                // is tried once more as a LicenseError. Whether or not that works, the caller gets
                // an exception, plus the LicenseError when it could be read.
                if (deserialized == null)
                {
                    if (!TryDeserialize<LicenseError>(restClient, responseString, out var licenseError, out exception))
                    {
                        return new LicenseClientResponse<T>(verb,
                                                            path,
                                                            new LicenseClientException($"Could not deserialize the error response with status code {response.StatusCode} when requesting {verb} {path} even as an error", response.StatusCode, exception),
                                                            responseString);
                    }

                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException($"The request {verb} {path} resulted in status code {response.StatusCode}, but with an unexpected response body", response.StatusCode),
                                                        responseString,
                                                        licenseError);
                }
                return new LicenseClientResponse<T>(verb, path, deserialized, responseString, response.StatusCode);
            }
            catch (LicenseClientException licenseClientException)
            {
                return new LicenseClientResponse<T>(verb,
                                                    path,
                                                    licenseClientException,
                                                    responseString);

            }
            catch (Exception ex)
            {
                // Any other exception is classified by HandleException, which may look for a
                // WebException among its inner exceptions.
                return HandleException<T>(ex, verb, path, restClient, expectedErrorStatusCodes);
            }
        }

        /// <summary>
        /// Deserialization exceptions are turned into a false result, so callers can branch without
        /// their own try/catch. On failure, deserialized is left at default(T).
        /// </summary>
        private static bool TryDeserialize<T>(IBaseRESTClient restClient, string responseString, out T deserialized, out Exception error)
        {
            error = null;
            deserialized = default(T);

            try
            {
                deserialized = (T)restClient.Deserialize(responseString, typeof(T));
                return true;
            }
            catch (Exception ex)
            {
                error = ex;
            }

            return false;
        }

        /// <summary>
        /// Prefers the already-read string, then reads the stream to its end. The using block
        /// disposes the reader and with it the stream. If neither is present, an empty string is
        /// returned so later checks see no body.
        /// </summary>
        private static string GetResponseString(IRestResponse response)
        {
            if (response.GotString)
            {
                return response.ResponseString;
            }

            if (response.GotStream)
            {
                using (var reader = new StreamReader(response.ResponseStream))
                {
                    return reader.ReadToEnd();
                }
            }

            return string.Empty;
        }

        private static LicenseClientResponse<T> HandleException<T>(Exception ex, string verb, string path, IBaseRESTClient restClient, HttpStatusCode[] expectedErrorStatusCodes)
        {
            // A WebException without a response, such as a connection failure, is returned as it
            // is. If it has a response, the error body is read from its stream.
            if (ex is WebException webException)
            {
                if (webException.Response == null)
                {
                    return new LicenseClientResponse<T>(verb, path, webException);
                }

                var responseContentString = string.Empty;
                var stream = webException.Response.GetResponseStream();
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        responseContentString = reader.ReadToEnd();
                    }
                }

                // If the body is not a readable LicenseError, the error that is returned carries
                // no status code, even for an HTTP response.
                if (!TryDeserialize<LicenseError>(restClient, responseContentString, out var licenseError, out var exception))
                {
                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException($"Could not deserialize the error response with status code when requesting {verb} {path} even as an error", exception),
                                                        responseContentString);
                }

                if (webException.Response is HttpWebResponse httpWebResponse)
                {
                    // Turns into a non-exception result only when all three hold: the caller
                    // listed expected codes, the status is among them, and the body parsed to a
                    // non-null LicenseError. Otherwise the original exception is wrapped together
                    // with the status.
                    if (expectedErrorStatusCodes != null &&
                        expectedErrorStatusCodes.Contains(httpWebResponse.StatusCode) &&
                        licenseError != null)
                    {
                        return new LicenseClientResponse<T>(verb, path, licenseError, responseContentString, httpWebResponse.StatusCode);
                    }

                    return new LicenseClientResponse<T>(verb,
                                                        path,
                                                        new LicenseClientException($"Unexpected response with status code {httpWebResponse.StatusCode} when requesting {verb} {path}", httpWebResponse.StatusCode, ex),
                                                        responseContentString);
                }

                return new LicenseClientResponse<T>(verb, path, webException, responseContentString);
            }

            // Unwraps nested exceptions one level per call until it finds a WebException or the
            // innermost exception. The outer wrappers are then dropped from the result.
            if (ex.InnerException != null)
            {
                return HandleException<T>(ex.InnerException, verb, path, restClient, expectedErrorStatusCodes);
            }

            return new LicenseClientResponse<T>(verb, path, ex);
        }

        private static IDictionary<string, string> CreateRequestHeaders(string requestId)
        {
            // A fixed key id header plus the per-request id. The dictionary is new on each call,
            // so headers are never shared between requests.
            return new Dictionary<string, string>
            {
                { LicenseServiceHeaders.KeyId, LicenseServiceHeaders.KeyIdValue },
                { LicenseServiceHeaders.RequestId, requestId }
            };
        }

        private void TraceLogRequest(string requestId, string verb, string path, object content, IDictionary<string, string> requestHeaders)
        {
            // Returns early so that header joining and JSON serialization cost nothing while the
            // facility is inactive.
            if (!_traceLogger.IsActive(TraceLogFacility.LicensesInternal))
            {
                return;
            }

            // Headers are flattened as "key=value" pairs joined by "|".
            var headers = string.Join("|", requestHeaders.Select(header => $"{header.Key}={header.Value}"));
            var payload = verb == PUT_VERB && path == LICENSES_DEFINITION_PATH
                ? "<redacted>"
                : content as string ?? JsonConvert.SerializeObject(content, _serializerSettings);

            _traceLogger.Info(_systemLog, TraceLogFacility.LicensesInternal, $"Licenses service request, id {requestId}: {verb} {path} [{headers}] {payload}");
        }

        private void TraceLogResponse<T>(string requestId, LicenseClientResponse<T> clientResponse)
        {
            if (clientResponse == null || !_traceLogger.IsActive(TraceLogFacility.LicensesInternal))
            {
                return;
            }
            
            // Writes the numeric code followed by the enum name, for example "204 NoContent", or a
            // placeholder when the response has no status.
            var statusCode = clientResponse.StatusCode != null ? Format.AsInvariant($"{(int)clientResponse.StatusCode.Value} {clientResponse.StatusCode}") : "<no-status-code>";
            var body = $", body: {clientResponse.ResponseString ?? string.Empty}";
            var error = clientResponse.Error != null
                ? $", exception: {string.Join(" > ", GetExceptionTypesAndMessages(clientResponse.Error).Select(x => $"[{x.Item1.Name}] {x.Item2}"))}"
                : string.Empty;

            _traceLogger.Info(_systemLog, TraceLogFacility.LicensesInternal, $"Licenses service response, request id {requestId}: {statusCode}{body}{error}");
        }

        /// <summary>
        /// Recurses through InnerException and yields the outermost exception first. Newlines in
        /// messages are replaced with a marker so each trace entry stays on a single log line.
        /// </summary>
        private static IEnumerable<Tuple<Type, string>> GetExceptionTypesAndMessages(Exception exception)
        {
            if (exception == null)
            {
                yield break;
            }

            yield return Tuple.Create(exception.GetType(), exception.Message.Replace(Environment.NewLine, "↵↓"));

            foreach (var innerException in GetExceptionTypesAndMessages(exception.InnerException))
            {
                yield return innerException;
            }
        }
    }
}
