/*
 * Exports apps through the engine into files and hands out per-user download tickets for them. The
 * public ExportApp overloads first choose a target location. One uses a temp-directory file named
 * after a new ticket; the other registers temp content under a caller token. Both then call the
 * core overload, which runs the engine export as the calling user and, on success, records the
 * ticket together with the user ID, path and app name. GetAppPath returns that path only to the
 * same user. Abort and the token-based ExportApp share _tempFiles, and whichever removes the token
 * entry first decides whether the export counts as cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Exceptions;

namespace Repository.Core.Resource
{
    public class AppExporter : IAppExporter
    {
        private readonly IEngineSDKFactory _engineFactory;
        private readonly IWorkScope _workScope;
        private readonly IQSLog _log;
        private readonly IQSLog _auditLog;

        // first guid is exportTicketId, second is userId
        private readonly ConcurrentDictionary<Guid, Tuple<Guid, string, string>> _exportTokens =
            new ConcurrentDictionary<Guid, Tuple<Guid, string, string>>();

        /// <summary>
        /// Temp content of exports in progress, keyed by the caller's token; an entry exists only
        /// from registration until completion or Abort.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TempContent> _tempFiles = new ConcurrentDictionary<Guid, TempContent>();

        public AppExporter(IEngineSDKFactory engineFactory, IQSLogManager logManager, IWorkScope workScope)
        {
            _engineFactory = engineFactory;
            _log = logManager.GetLogger(Facility.Database, GetType());
            _auditLog = logManager.GetLogger(Facility.Audit, GetType());
            _workScope = workScope;
        }

        public Guid ExportApp(Guid appId, string appName, IEnumerable<Guid> srcObjIds,
            IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext)
        {
            // The new ticket is used both as the file name (for example <ticket>.appexport in the
            // temp directory) and as the key the core overload stores for GetAppPath.
            Guid exportTicketId = Guid.NewGuid();

            string filePath = Path.Combine(Path.GetTempPath(),
                string.Format(CultureInfo.InvariantCulture, "{0}.appexport", exportTicketId));

            ExportApp(appId, appName, exportTicketId, srcObjIds, segmentIds, internalIds, userContext, filePath);

            return exportTicketId;
        }

        public AppExportResponse Abort(Guid id, Guid token, IUserContext userContext)
        {
            TempContent tempContent;
            // Abort only removes the token entry, and Cancelled is true when an export was still
            // registered. The running export sees that the entry is missing when it finishes, and
            // then deletes its temp content.
            return new AppExportResponse() {AppId = id, ExportToken = token, Cancelled = _tempFiles.TryRemove(token, out tempContent), DownloadPath = string.Empty};
        }

        private TempContent CreateTempContent(string appName, IUserContext userContext)
        {
            TempContent tempContent = null;

            _workScope.Work<ITempContentResource>(tc =>
            {
                tempContent = tc.Create(appName + ".qvf", 21600, true);
            }, userContext);

            if (tempContent == null)
            {
                throw new PersistenceFailedException(() => "Temp content could not be created (null)");
            }

            return tempContent;
        }
        public AppExportResponse ExportApp(Guid appId, Guid token, string appName, IEnumerable<Guid> srcObjIds,
            IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false)
        {
            TempContent exportedApp = CreateTempContent(appName, userContext);
            // TryAdd fails on a token that is already in use, so two exports cannot share one
            // token.
            if (!_tempFiles.TryAdd(token, exportedApp))
            {
                throw new PersistenceFailedException(() => "ExportApp: Could not add file information to dictionary");
            }
            
            ExportApp(appId, appName, token, srcObjIds, segmentIds, internalIds, userContext, exportedApp.DataLocation, skipData);

            TempContent removedTempContent ;
            // Removing the entry here races with Abort. If the entry is still present, the export
            // completes normally and its external path is returned; if Abort already took it, the
            // result is reported as cancelled.
            if (_tempFiles.TryRemove(token, out removedTempContent))
            {
                return new AppExportResponse() {AppId = appId, ExportToken = token, Cancelled = false, DownloadPath = removedTempContent.ExternalPath};
            }

            // Deleting an aborted export's temp content is best effort; any failure is swallowed
            // so that the cancelled response is still returned.
            try
            {
                _workScope.Work<IModelRepository<TempContent>>(tc => { tc.Delete(exportedApp.ID); }, userContext);
            }
            catch 
            {
            }
            return new AppExportResponse() { AppId = appId, ExportToken = token, Cancelled = true, DownloadPath = string.Empty };
        }

        public void ExportApp(Guid appId, string appName, Guid token, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds,
            IEnumerable<Guid> internalIds, IUserContext userContext, string targetPath, bool skipData = false)
        {
            try
            {
                Exception engineError = null;
                var exportTask = Garvovex.Sense.ExtendedFramework.Tasks.Utilities.Using(() => _engineFactory.CreateAsUser(userContext), engineSdk =>
                {
                    // Union drops duplicates: source objects {A, B} and internal objects {B, C}
                    // reach the engine as the three ID strings A, B, C.
                    return engineSdk.ExportAppAsync(targetPath, appId.ToString(),
                        srcObjIds.Union(internalIds).Select(x => x.ToString()), skipData)
                        .Then(success =>
                        {
                            // A false result is turned into an exception so it flows into the same
                            // Catch as engine errors, and no ticket is recorded.
                            if (!success)
                            {
                                throw new ServerException("Engine export returned false");
                            }

                            // The ticket entry binds the download to the exporting user's ID,
                            // together with the file path and app name that GetAppPath uses.
                            _exportTokens.TryAdd(token, new Tuple<Guid, string, string>(userContext.CurrentUser().ID, targetPath, appName));
                        })
                        .Catch<Exception>(ex => { engineError = ex; });
                });

                exportTask.Wait();
                // Errors captured in the Catch callback would otherwise be lost once Wait returns,
                // so they are rethrown here.
                if (engineError != null)
                {
                    throw engineError;
                }
            }
            catch (Exception ex)
            {
                // Wait wraps task failures in an AggregateException, so the inner exception is
                // unwrapped before translation; the wrapper is kept when it has no inner
                // exception.
                if (ex is AggregateException)
                    ex = ex.InnerException ?? ex;

                throw EngineExceptionTranslation.TranslateException(ex);
            }
        }

        public string GetAppPath(Guid appId, Guid exportTicketId, IUserContext userContext)
        {
            Tuple<Guid, string, string> downloadDetails;

            var user = userContext.CurrentUser();
            // The ticket must exist and belong to the current user. The entry is not removed, so
            // the same user can fetch the path again.
            if (!_exportTokens.TryGetValue(exportTicketId, out downloadDetails) || downloadDetails.Item1 != user.ID)
            {
                _log.WarnFormat(new QrsLogData(userContext), "Failed to validate download ticket {0} for app '{1}: {2}",
                    exportTicketId, appId, downloadDetails != null ? "Unexpected user" : "Ticket not found");
                throw new EntityNotFoundException(() => "Invalid token");
            }

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Export, userContext, appId), () =>
                string.Format(CultureInfo.InvariantCulture, "App '{0}' ({0}:{1}) was exported by user '{2}\\{3}' using ticket '{4}'",
                    downloadDetails.Item3, appId, user.UserDirectory, user.UserId, exportTicketId));

            return downloadDetails.Item2;
        }
    }
}
