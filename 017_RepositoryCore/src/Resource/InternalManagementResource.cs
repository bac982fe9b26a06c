/*
 * Exposes runtime management operations. It switches trace-log facilities on and off, reloads the
 * entity cache, and toggles communication recording and the API log context. It also reports on or
 * invalidates the registered caches. Facility names arrive as strings and go through
 * ParseFacility. Recording and log-context settings are changed in place on the injected REST
 * global parameters object, so anything else holding that object sees the change. Invalidating a
 * single cache requires the RootAdmin role or a service account and writes an audit entry first.
 * InvalidateCaches runs each cache through that same path, then invalidates the repository
 * factory's cache.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Logging;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Localization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Repository.Core.Resource
{
    public class InternalManagementResource : IInternalManagementResource
    {
        private readonly ITraceLogger<TraceLogFacility> _traceLogger;
        private readonly IWorkScope _workScope;
        private readonly IRESTEngineGlobalParameters _globalParameters;
        private readonly IRepositoryFactoryFacade _repositoryFactory;
        private readonly IEnumerable<ICacheApi> _caches;
        private readonly IUserContext _userContext;
        private readonly IQSLog _auditLog;
        /// <summary>
        /// Resolved once per type and used to tag the audit logger created in the constructor.
        /// </summary>
        private static readonly Type _declaringType = MethodBase.GetCurrentMethod().DeclaringType;

        public InternalManagementResource(ITraceLogger<TraceLogFacility> traceLogger,
            IWorkScope workScope,
            IRESTEngineGlobalParameters globalParameters,
            IRepositoryFactoryFacade repositoryFactory,
            IEnumerable<ICacheApi> caches,
            IUserContext userContext,
            IQSLogManager logManager)
        {
            _traceLogger = traceLogger;
            _workScope = workScope;
            _globalParameters = globalParameters;
            _repositoryFactory = repositoryFactory;
            _caches = caches;
            _userContext = userContext;
            _auditLog = logManager.GetLogger(Facility.AuditActivity, _declaringType);
        }

        public List<string> GetTraceFacilities()
        {
            return _traceLogger.Facilities.Select(facility => facility.ToString()).ToList();
        }

        public bool TraceIsActive(string facility)
        {
            return _traceLogger.IsActive(ParseFacility(facility));
        }

        public void ActivateTrace(string facility)
        {
            _traceLogger.Activate(ParseFacility(facility));
        }

        public void DeactivateTrace(string facility)
        {
            _traceLogger.Deactivate(ParseFacility(facility));
        }

        private static TraceLogFacility ParseFacility(string facility)
        {
            TraceLogFacility traceLogFacility;

            // Matching ignores case. Enum.TryParse also accepts numeric strings, so "3" parses
            // even when no member has that value.
            if (!Enum.TryParse(facility, true, out traceLogFacility))
            {
                throw new ValidationFailedException(() => "Invalid facility value: " + facility);
            }

            return traceLogFacility;
        }

        public void ReloadEntityCache()
        {
            // The work scope supplies the ICore instance for this call.
            _workScope.Work<ICore>(core => core.ReloadEntityCache());
        }

        public RecordingConfiguration GetCommunicationRecording()
        {
            // Returns a snapshot of the three settings; changing the returned object does not
            // change the global parameters.
            return new RecordingConfiguration
            {
                Enabled = _globalParameters.RecordCommunication.Enabled,
                FilePath = _globalParameters.RecordCommunication.FilePath,
                FileNameTemplate = _globalParameters.RecordCommunication.FileNameTemplate
            };
        }

        public void EnableCommunicationRecording(string filePath = null, string fileNameTemplate = null)
        {
            _globalParameters.RecordCommunication.Enabled = true;

            // Blank or whitespace arguments keep the current path and template, so a call with no
            // arguments only re-enables recording with the previous settings.
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                _globalParameters.RecordCommunication.FilePath = filePath;
            }
            if (!String.IsNullOrWhiteSpace(fileNameTemplate))
            {
                _globalParameters.RecordCommunication.FileNameTemplate = fileNameTemplate;
            }
        }

        public void DisableCommunicationRecording()
        {
            _globalParameters.RecordCommunication.Enabled = false;
        }

        public bool ApiLogContextIsEnabled()
        {
            return _globalParameters.EnableApiLogContext;
        }

        public void EnableApiLogContext()
        {
             _globalParameters.EnableApiLogContext = true;
        }

        public void DisableApiLogContext()
        {
            _globalParameters.EnableApiLogContext = false;
        }

        public Dictionary<CacheType, CacheInfo> GetCacheInfos()
        {
            // ToDictionary throws ArgumentException if two registered caches share a CacheType.
            return _caches.ToDictionary(cache => cache.CacheType, cache => cache.CacheInfo);
        }

        public void InvalidateCaches()
        {
            foreach (var cache in _caches)
            {
                // Going through InvalidateCache applies the permission check and audit entry per
                // cache. For an unauthorized user the first iteration throws, so no cache is
                // invalidated and the repository factory cache is left alone.
                InvalidateCache(cache.CacheType);
            }

            _repositoryFactory.InvalidateCache();
        }

        public CacheInfo GetCacheInfo(CacheType cacheType)
        {
            return GetCache(cacheType).CacheInfo;
        }

        private ICacheApi GetCache(CacheType cacheType)
        {

            // The first cache with a matching type wins; an unregistered type ends in
            // EntityNotFoundException.
            var cache = _caches.FirstOrDefault(c => c.CacheType == cacheType);
            if (cache == null)
            {

                throw new EntityNotFoundException(() => QRS.repository_core_repository_common_modelrepository_get_item_missing);
            }
            return cache;
        }

        public void InvalidateCache(CacheType cacheType)
        {
            if (!_userContext.CurrentUser().Roles.Contains( "RootAdmin" ) && !_userContext.CurrentUser().IsServiceAccount())
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            // The audit entry is written before GetCache runs, so a request for an unregistered
            // cache type is logged and then rejected.
            _auditLog.Info(new QrsLogData(_userContext), FormattableStringFactory.Create("Invalidating {0} cache", cacheType).AsInvariant());
            GetCache(cacheType).InvalidateCache();
        }
    }

}
