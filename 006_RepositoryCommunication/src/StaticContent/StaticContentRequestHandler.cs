/*
 * Serves a static-content HTTP request. Only GET and HEAD pass; the URL-decoded file name is
 * turned into candidate references, and each is offered in turn to the reference server keyed by
 * its data type until one reports success. Serve-once temporary content is guarded by a
 * process-wide set of IDs, so only one request serves it at a time, and it is deleted once served.
 * Any failure, including no reference being served, goes to the error responder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Web;
using Autofac.Features.Indexed;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Communication.StaticContent
{
    internal class StaticContentRequestHandler : Loggable, IStaticContentRequestHandler
    {
        /// <summary>
        /// Static, so the set and its lock are shared by every handler instance in the process, not
        /// kept per request.
        /// </summary>
        private static readonly HashSet<Guid> _ongoingServeOnceIds = new HashSet<Guid>();
        private static readonly object _serveOnceLock = new object();
        private static readonly string[] _allowedHttpRequestMethods = { "GET", "HEAD" };

        private readonly ICallContext _callContext;
        private readonly IHttpErrorResponder _httpErrorResponder;
        private readonly IIndex<StaticContentDataTypeEnum, IReferenceServer> _referenceServers;
        private readonly IStaticContentReferenceFinder _staticContentReferenceFinder;
        private readonly IModelRepository<TempContent> _tempContentRepository;

        public StaticContentRequestHandler(
            IQSLogManager logManager,
            IStaticContentReferenceFinder staticContentReferenceFinder,
            IIndex<StaticContentDataTypeEnum, IReferenceServer> referenceServers,
            IModelRepository<TempContent> tempContentRepository,
            IHttpErrorResponder httpErrorResponder,
            ICallContext callContext) : base(Facility.RepositoryAPIs, logManager)
        {
            _staticContentReferenceFinder = staticContentReferenceFinder;
            _referenceServers = referenceServers;
            _tempContentRepository = tempContentRepository;
            _httpErrorResponder = httpErrorResponder;
            _callContext = callContext;
        }

        public void HandleRequest(IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse,
            IHttpRecording httpRecording)
        {
            // The method check is an ordinal, case-sensitive match, so "get" is answered with 405.
            if (!IsValidHttpRequestMethod(httpRequest.HttpMethod))
            {
                Log.Info(new LogData(_callContext.ProxySession),
                    () => $"Invalid http request method: {httpRequest.HttpMethod}, UserDirectory: {_callContext.UserDirectory}, UserId: {_callContext.UserId}");
                _httpErrorResponder.SendErrorResponse(httpRequest, httpResponse, httpRecording, null, HttpStatusCode.MethodNotAllowed);
                return;
            }

            Exception requestException = null;
            try
            {
                string requestPath = HttpUtility.UrlDecode(HttpRequestExtensions.FindFileName(httpRequest));

                var allReferences = _staticContentReferenceFinder.FindReferences(requestPath);
                // Any stops at the first reference whose server returns true, so later references
                // are not tried. An exception from any reference ends the loop and lands in the
                // catch below.
                var anyServed = allReferences.Any(reference => ServeReference(reference, httpRequest, httpResponse, httpRecording));
                if (!anyServed)
                {
                    Log.Info(new LogData(_callContext.ProxySession), () => $"Request failed: file not found {requestPath}");
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                    // Not-found is raised as an exception so it takes the same error-response path
                    // as every other failure.
                    throw StaticContentException.NotFound();
                }
            }
            catch (Exception e)
            {
                requestException = e;
            }

            if (requestException != null)
            {
                // Every caught failure, not-found included, is passed with the same status
                // argument, and the exception itself goes along with it.
                _httpErrorResponder.SendErrorResponse(httpRequest, httpResponse, httpRecording, requestException, HttpStatusCode.InternalServerError);
            }
        }

        private bool ServeReference(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IHttpListenerResponseWrapper httpResponse, IHttpRecording httpRecording)
        {
            var tempContentReference = reference as TempContent;

            var isServeOnce = tempContentReference != null && tempContentReference.ServeOnce;

            if (isServeOnce)
            {
                lock (_serveOnceLock)
                {
                    // A second request for an ID already being served gets not-found instead of
                    // waiting. That aborts its whole request, so no further references are tried.
                    if (_ongoingServeOnceIds.Contains(tempContentReference.ID))
                    {
                        throw StaticContentException.NotFound();
                    }

                    _ongoingServeOnceIds.Add(tempContentReference.ID);
                }
            }

            try
            {
                if (_referenceServers[reference.StaticContentDataType].ServeReference(reference, httpRequest, httpResponse, httpRecording))
                {
                    if (isServeOnce)
                    {
                        // Deletion happens while the ID is still in the set, so no overlapping
                        // request for the same ID can start serving before the record is removed.
                        _tempContentRepository.Delete(tempContentReference.ID);
                    }

                    return true;
                }
            }
            finally
            {
                // Runs on success, on a false return and on exceptions. A failed serve therefore
                // frees the ID, and since Delete was skipped the content stays in the repository
                // for a later attempt.
                if (isServeOnce)
                {
                    lock (_serveOnceLock)
                    {
                        _ongoingServeOnceIds.Remove(tempContentReference.ID);
                    }
                }
            }

            return false;
        }

        private static bool IsValidHttpRequestMethod(string httpMethod)
        {
            return _allowedHttpRequestMethods.Contains(httpMethod);
        }
    }
}
