/*
 * Turns an exception raised while serving static content into an HTTP error reply.
 * SendErrorResponse takes the status from a BackendException when there is one; otherwise it logs
 * the exception and keeps the supplied code. It then writes a localized reason text for that
 * status, in the request's culture, through HttpConnectionHandler. The public status-to-text
 * mapping can also be used on its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Localization;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Logging;
using Repository.Localization;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// This class should serve errors for static content only
    /// </summary>
    public class HttpErrorResponder : Loggable, IHttpErrorResponder
    {
        private readonly ICallContext _callContext;

        public HttpErrorResponder(
            IQSLogManager logManager,
            ICallContext callContext)
            : base(Facility.Communication, logManager)
        {
            _callContext = callContext;
        }

        public void SendErrorResponse(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording, Exception exception, HttpStatusCode httpStatusCode)
        {
            var statusCode = httpStatusCode;

            // Backend failures carry their own status and are not logged; any other exception is
            // logged as an error with the URL.
            if (exception is BackendException)
            {
                statusCode = ((BackendException)exception).StatusCode;
            }
            else
            {
                Log.Error(new LogData(_callContext.ProxySession), $"Unexpected exception when trying to serve {httpRequest.RawUrl}", exception);
            }

            httpResponse.StatusCode = (int)statusCode;

            HttpConnectionHandler.WriteResponse(httpRequest, httpResponse, httpRecording, GetErrorResponse(exception, statusCode, httpRequest.GetCultureInfo()));
        }

        /// <summary>
        /// The exception is accepted, but the text depends on the status code alone.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "exception")]
        private static string GetErrorResponse(Exception exception, HttpStatusCode statusCode, CultureInfo cultureInfo)
        {
            return GetHttpStatusCondeErrorResponse(statusCode).GetText(cultureInfo);
        }

        /// <summary>
        /// Maps 404, 406, 415 and 500 to dedicated localized phrases; any other status, such as
        /// 416, falls back to a generic message with the numeric code inserted.
        /// </summary>
        public static LocalizedResource GetHttpStatusCondeErrorResponse(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.NotFound:
                    return new LocalizedResource(() => QRS.repository_communication_staticcontent_http_reason_phrase_404);

                case HttpStatusCode.NotAcceptable:
                    return new LocalizedResource(() => QRS.repository_communication_staticcontent_http_reason_phrase_406);

                case HttpStatusCode.UnsupportedMediaType:
                    return new LocalizedResource(() => QRS.repository_communication_staticcontent_http_reason_phrase_415);

                case HttpStatusCode.InternalServerError:
                    return new LocalizedResource(() => QRS.repository_communication_staticcontent_http_reason_phrase_500);

                default:
                    return new LocalizedResource(() => QRS.repository_communication_staticcontent_http_error_code, ((int)statusCode));
            }
        }
    }
}
