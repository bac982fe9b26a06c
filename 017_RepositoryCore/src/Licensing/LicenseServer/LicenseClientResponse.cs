/*
 * Wraps the outcome of one license service call: the HTTP verb and path, plus a parsed response, a
 * service error body, or an exception. Each public constructor fills one combination of these and
 * forwards to the private constructor, which leaves everything else at default or null. StatusCode
 * is nullable because the plain-exception constructors have no status to record. Callers such as
 * the allotment and assignment clients check Error first and then StatusCode.
 */
using System;
using System.Net;

namespace Repository.Core.Licensing.LicenseServer
{
    public class LicenseClientResponse<T>
    {
        public LicenseClientResponse(string verb, string path, T response, string responseString, HttpStatusCode statusCode)
            : this(verb, path, response, responseString, statusCode, null, null)
        {
        }

        /// <summary>
        /// The service answered with an error body, so Response stays at default(T) and the status
        /// code is still kept.
        /// </summary>
        public LicenseClientResponse(string verb, string path, LicenseError licenseError, string responseString, HttpStatusCode statusCode)
            : this(verb, path, default(T), responseString, statusCode, null, licenseError)
        {
        }

        /// <summary>
        /// Used when no HTTP reply is available, so both ResponseString and StatusCode stay null.
        /// </summary>
        public LicenseClientResponse(string verb, string path, Exception error)
            : this(verb, path, default(T), null, null, error, null)
        {
        }

        public LicenseClientResponse(string verb, string path, Exception error, string responseString)
            : this(verb, path, default(T), responseString, null, error, null)
        {
        }

        /// <summary>
        /// The status code comes from the exception's ResponseStatusCode, so it can be set even
        /// though no parsed response exists.
        /// </summary>
        public LicenseClientResponse(string verb, string path, LicenseClientException error)
            : this(verb, path, default(T), null, error.ResponseStatusCode, error, null)
        {
        }

        public LicenseClientResponse(string verb, string path, LicenseClientException error, string responseString)
            : this(verb, path, default(T), responseString, error.ResponseStatusCode, error, null)
        {
        }
        public LicenseClientResponse(string verb, string path, LicenseClientException error, string responseString, LicenseError errorMessage)
            : this(verb, path, default(T), responseString, error.ResponseStatusCode, error, errorMessage)
        {
        }

        /// <summary>
        /// This is the only place the properties are assigned, so every instance is immutable after
        /// construction.
        /// </summary>
        private LicenseClientResponse(string verb, string path, T response, string responseString, HttpStatusCode? statusCode, Exception error, LicenseError errorMessage)
        {
            Verb = verb;
            Path = path;
            Response = response;
            ResponseString = responseString;
            StatusCode = statusCode;
            Error = error;
            ErrorMessage = errorMessage;
        }

        public string Verb { get; }
        public string Path { get; }
        public T Response { get; }
        public string ResponseString { get; }

        public HttpStatusCode? StatusCode { get; }

        public Exception Error { get; }

        public LicenseError ErrorMessage { get; }
    }
}
