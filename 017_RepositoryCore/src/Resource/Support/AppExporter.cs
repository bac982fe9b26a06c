/*
 * Exports an app through an engine SDK session created as the requesting user and writes the
 * result to a file path. After success it records a token that ties that file to the user and app
 * name. The first entry point writes to a file in the system temp directory named after a new
 * token and returns the token. The second writes into a temp content resource tracked by token,
 * which Abort can cancel, and returns a download path. GetAppPath later turns a token back into
 * the file path, but only for the same user, and writes an audit entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Tasks;
using Garvovex.Sense.Logging;
using Repository.Core.Engine;
using Repository.Core.Exceptions;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.IO;
using System.Runtime.Remoting;

namespace Repository.Core.Resource.Support
{
    public class AppExporter : IAppExporter
    {
        private readonly IEngineSDKFactory _engineFactory;
        private readonly IWorkScope _workScope;
        private readonly IQSLog _log;
        private readonly IQSLog _auditLog;

        /// <summary>
        /// Maps an export token to the exporting user's ID, the written file path and the app name.
        /// An entry is added only after the engine reports success, and GetAppPath reads it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Tuple<Guid, string, string>> _exportTokens = new ConcurrentDictionary<Guid, Tuple<Guid, string, string>>();
        /// <summary>
        /// Holds temp content for exports started through the token-taking overload while they run.
        /// If Abort removes an entry, the export is treated as cancelled once it finishes.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TempContent> _tempFiles = new ConcurrentDictionary<Guid, TempContent>();

        public AppExporter(IEngineSDKFactory engineFactory, IQSLogManager logManager, IWorkScope workScope)
        {
            _engineFactory = engineFactory;
            // Operational warnings go to the system facility and successful downloads to the audit
            // facility.
            _log = logManager.GetLogger(Facility.System, GetType());
            _auditLog = logManager.GetLogger(Facility.Audit, GetType());
            _workScope = workScope;
        }

        public Guid ExportApp(Guid appId, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false)
        {
            // The new token also names the file, giving "<token>.appexport" in the temp directory.
            var token = Guid.NewGuid();
            var targetPath = Path.Combine(Path.GetTempPath(), string.Format(CultureInfo.InvariantCulture, "{0}.appexport", token));

            // Blocks until the engine export finishes or throws, so the returned token is already
            // registered when the export succeeds.
            ExportApp(appId, appName, token, srcObjIds, segmentIds, internalIds, userContext, targetPath, skipData);

            return token;
        }

        public AppExportResponse Abort(Guid id, Guid token, IUserContext userContext)
        {
            TempContent temp;
            // Abort does not stop the engine. It only removes the pending entry, and Cancelled is
            // true only if the token was still pending.
            return new AppExportResponse { AppId = id, ExportToken = token, Cancelled = _tempFiles.TryRemove(token, out temp), DownloadPath = string.Empty };
        }

        private TempContent CreateTempContent(string appName, IUserContext userContext)
        {
            TempContent content = null;
            // The temp content is created through a work scope running as the user, and the
            // closure captures it.
            _workScope.Work<ITempContentResource>(tc => content = tc.Create(appName + ".qvf", 21600, true), userContext);
            if (content == null) throw new PersistenceFailedException(() => "Temp content could not be created (null)", null);
            return content;
        }

        public AppExportResponse ExportApp(Guid appId, Guid token, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false)
        {
            var tempContent = CreateTempContent(appName, userContext);

            // TryAdd fails when the token is already pending, for example if the same token is
            // sent twice.
            if (!_tempFiles.TryAdd(token, tempContent))
            {
                throw new PersistenceFailedException(() => "ExportApp: Could not add file information to dictionary", null);
            }
            // This call blocks, and any Abort during it removes the token from _tempFiles.
            ExportApp(appId, appName, token, srcObjIds, segmentIds, internalIds, userContext, tempContent.DataLocation, skipData);

            TempContent value;
            // If removal fails here, Abort removed the entry during the export, so the temp
            // content is deleted and a cancelled response is returned.
            if (!_tempFiles.TryRemove(token, out value))
            {
                try
                {
                    _workScope.Work<IModelRepository<TempContent>>(tc => tc.Delete(tempContent.ID), userContext);
                }
                catch
                {
                    // exception is ignored, temp content will be removed after 24h
                }
                return new AppExportResponse { AppId = appId, ExportToken = token, Cancelled = true, DownloadPath = string.Empty };
            }
            // The download path comes from the entry that was just removed, which is the same temp
            // content created above.
            return new AppExportResponse { AppId = appId, ExportToken = token, Cancelled = false, DownloadPath = value.ExternalPath };
        }

        public void ExportApp(Guid appId, string appName, Guid token, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, string targetPath, bool skipData = false)
        {
            try
            {
                Exception engineError = null;

                // The exported object IDs are the union of srcObjIds and internalIds, with
                // duplicates dropped, converted to strings for the engine call.
                Utilities.Using(
                    () => _engineFactory.CreateAsUser(userContext),
                    engineSdk => engineSdk.ExportAppAsync(targetPath, appId.ToString(), srcObjIds.Union(internalIds).Select(x => x.ToString()), skipData)
                        .Then(success =>
                        {
                            if (!success)
                            {
                                // A false engine result becomes an exception so the Catch below
                                // records it like any other failure.
                                throw new ServerException("Engine export returned false");
                            }
                            // The download token is registered only after the engine reports
                            // success.
                            _exportTokens.TryAdd(token, new Tuple<Guid, string, string>(userContext.CurrentUser().ID, targetPath, appName));
                        })
                        .Catch<Exception>(ex => engineError = ex)
                ).Wait();

                if (engineError != null)
                {
                    // Rethrows the stored engine error so it passes through the same translation
                    // as other failures.
                    throw engineError;
                }
            }
            catch (Exception ex)
            {
                if (ex is AggregateException)
                {
                    // Wait can wrap failures in AggregateException, so the first inner exception
                    // is used when there is one.
                    ex = ex.InnerException ?? ex;
                }
                throw EngineExceptionTranslation.TranslateException(ex);
            }
        }

        public string GetAppPath(Guid appId, Guid exportTicketId, IUserContext userContext)
        {
            Tuple<Guid, string, string> downloadDetails;
            var user = userContext.CurrentUser();

            // A missing ticket and a ticket owned by another user both produce the same NotFound.
            // Only the log entry tells them apart.
            if (!_exportTokens.TryGetValue(exportTicketId, out downloadDetails) || downloadDetails.Item1 != user.ID)
            {
                // downloadDetails is null when the ticket was not found, because TryGetValue then
                // sets the default.
                _log.WarnFormat(new QrsLogData(userContext), "Failed to validate download ticket {0} for app '{1}: {2}", exportTicketId, appId,
                    downloadDetails != null ? "Unexpected user" : "Ticket not found");

                throw BackendException.NotFound(() => "Invalid token");
            }

            _auditLog.Info(new AuditLogData(AuditLogData.UserAction.Export, userContext, appId), () => string.Format(CultureInfo.InvariantCulture, "App '{0}' ({0}:{1}) was exported by user '{2}\\{3}' using ticket '{4}'",
                            downloadDetails.Item3, appId, user.UserDirectory, user.UserId, exportTicketId));

            // The entry is not removed here, so the same user can resolve the ticket again.
            return downloadDetails.Item2;
        }
    }
}
