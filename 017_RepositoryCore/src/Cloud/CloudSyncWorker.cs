/*
 * Synchronizes the apps of one stream to a cloud destination described by the stream's stored
 * credentials. SyncStream runs the whole pass under elevated rights: it loads the stream and
 * credentials, marks the stream Ongoing, asks the cloud which apps it holds, and works out which
 * local apps still need work. It then creates the missing cloud apps, exports and uploads each
 * app, sets the stream status from the per-app records, and deletes cloud apps created in this
 * pass that failed. Per-app progress lives in CloudAppSyncStatus rows keyed by app and credentials
 * and written only through SetAppSyncStatus. Stream progress lives in a CloudStreamSyncStatus row
 * that is updated but never created here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Core.Exceptions;
using Stream = Repository.Domain.Model.Stream;

namespace Repository.Core.Cloud
{
    public class CloudSyncWorker : ICloudSyncWorker
    {
        private readonly ICloudSyncHelper _syncHelper;
        private readonly ISecurityWorkScope _securityWorkScope;
        private readonly IAppExporter _appExporter;
        private readonly ICloudAppExportHelper _exportHelper;
        private readonly IFileSystem _fileSystem;
        private readonly IQSLog _logger;

        public CloudSyncWorker(ICloudSyncHelper syncHelper, ISecurityWorkScope securityWorkScope, IAppExporter appExporter, ICloudAppExportHelper exportHelper, IFileSystem fileSystem, IQSLogManager logManager)
        {
            _syncHelper = syncHelper;
            _securityWorkScope = securityWorkScope;
            _appExporter = appExporter;
            _exportHelper = exportHelper;
            _fileSystem = fileSystem;
            _logger = logManager.GetLogger(Facility.Synchronization, GetType());
        }

        /// <summary>
        /// If the stream or its credentials are missing, the error is logged and the method returns
        /// before any status is written; otherwise it blocks until creation and upload have
        /// finished.
        /// </summary>
        public void SyncStream(Guid streamId)
        {
            Stream stream = null;
            _securityWorkScope.WorkElevated((IModelRepository<Stream> streamRepository) =>
            {
                stream = streamRepository.GetOrDefault(x => x.ID == streamId);
            });

            if (stream == null)
            {
                _logger.Error($"StreamID='{streamId}' could not be synced. Stream does not exists");
                return;
            }

            CloudCredentials credentials = null;
            _securityWorkScope.WorkElevated((IModelRepository<CloudCredentials> cloudCredentialsRepository) =>
            {
                credentials = cloudCredentialsRepository.GetOrDefault(x => x.Stream.ID == streamId);
            });

            if (credentials == null)
            {
                _logger.Error($"StreamID='{streamId}' could not be synced. No creadentials available");
                return;
            }

            // This is set before any cloud call so the stream reads Ongoing while the pass runs;
            // it only takes effect if a stream status row already exists for these credentials.
            UpdateStreamSyncStatus(stream.ID, SyncStreamStatusEnum.Ongoing, credentials);

            // This one Hawk credential, built from the stored id and key, is passed to every cloud
            // call in the pass.
            HawkCredential hawkCredential = new HawkCredential { Id = credentials.AuthenticationId, Key = credentials.AuthenticationKey };

            IList<CloudAppEntity> appEntitiesInCloud = new List<CloudAppEntity>();
            IList<App> appsInCloud = new List<App>();
            IList<App> appsToSync = null;

            // Determine apps to sync
            _securityWorkScope.WorkElevated((IModelRepository<App> appRepository) =>
            {
                appEntitiesInCloud = _syncHelper.GetApps(credentials.CloudUri, credentials.ApiPath, hawkCredential).ToList();
                // Select keeps order, so each entry of appsInCloud is the local app for the cloud
                // entity at the same position, looked up by Source.Id.
                appsInCloud = appEntitiesInCloud.Select(x => appRepository.GetOrDefault(x.Source.Id)).ToList();
            });

            _securityWorkScope.WorkElevated((IModelRepository<App> appRepository, IModelRepository<CloudAppSyncStatus> cloudAppSyncStatusRepository) =>
            {
                IEnumerable<App> appsInStream = appRepository.GetAll(x => x.Stream != null && x.Stream.ID == streamId);

                // An app counts as up to date when a status row shows a successful sync that
                // started after the app's last reload, and the app already exists in the cloud.
                // For example, with a reload at 10:00 and a successful sync started at 10:05 the
                // app is skipped; after another reload at 10:10 it is synced again.
                IEnumerable<App> upToDateApps = cloudAppSyncStatusRepository.GetAll(x => x.App.LastReloadTime < x.SyncLastStarted && x.SyncAppStatus == SyncAppStatusEnum.Success)
                    .Select(x => x.App)
                    .Intersect(appsInCloud);

                // Apps never synced, apps whose last sync failed and apps missing from the cloud
                // all stay in this list.
                appsToSync = appsInStream.Except(upToDateApps).ToList();
            });

            // With nothing to sync the stream goes straight to Success, and no cleanup runs.
            if (appsToSync.Count == 0)
            {
                UpdateStreamSyncStatus(stream.ID, SyncStreamStatusEnum.Success, credentials);
                return;
            }

            // Apps to sync that have no cloud counterpart must first be created so there is an
            // entity to upload into.
            List<App> appsToCreate = appsToSync.Except(appsInCloud).ToList();

            // appEntities refers to the same list as appEntitiesInCloud, so entities added here
            // are also seen by CleanUpEmptyAppsCloud, which needs them to find the cloud copies of
            // apps created in this pass.
            IList<CloudAppEntity> appEntities = appEntitiesInCloud;
            if (appsToCreate.Count != 0)
            {
                // Create apps that does not exist at destination
                appEntities.AddRange(CreateApps(appsToCreate, hawkCredential, credentials).Result);
            }

            try
            {
                // Wait blocks until every upload task has finished. Failures are swallowed because
                // each app's outcome is already in its status row, which the next two steps read.
                SyncApps(appEntities, appsToSync, hawkCredential, credentials).Wait();
            }
            catch
            {
                // Its ok that some/all apps failed to sync
            }

            UpdateStreamSyncStatusFromResult(streamId, credentials);
            CleanUpEmptyAppsCloud(streamId, hawkCredential, credentials, appsToCreate, appEntitiesInCloud);
        }

        /// <summary>
        /// Only apps created in this pass are deleted: those with a Fail row for these credentials,
        /// and those with no row for these credentials at all. For example, if A and B were created
        /// and A's upload failed, A is deleted and B kept. FirstOrDefault yields null when no cloud
        /// entity carries the app's id, as after a failed creation, and that value is passed on
        /// unchanged.
        /// </summary>
        private void CleanUpEmptyAppsCloud(Guid streamId, HawkCredential hawkCredential, CloudCredentials credentials, List<App> appsToCreate, IList<CloudAppEntity> appEntitiesInCloud)
        {
            _securityWorkScope.WorkElevated((IModelRepository<App> appRepository, IModelRepository<CloudAppSyncStatus> cloudAppSyncStatusRepository) =>
            {
                IEnumerable<App> failedCreatedApps = cloudAppSyncStatusRepository
                    .GetAll(x => x.App != null && x.App.Stream != null && x.App.Stream.ID == streamId &&
                                 x.SyncAppStatus == SyncAppStatusEnum.Fail && x.CloudCredentials != null && x.CloudCredentials.ID == credentials.ID)
                    .Select(x => x.App)
                    .Intersect(appsToCreate);

                IEnumerable<App> createdAppsWithoutStatus = appsToCreate.Except(cloudAppSyncStatusRepository
                    .GetAll(x => x.App != null && x.App.Stream != null && x.App.Stream.ID == streamId &&
                                 x.CloudCredentials != null && x.CloudCredentials.ID == credentials.ID)
                    .Select(x => x.App));

                IEnumerable<App> appsToCleanup = failedCreatedApps.Concat(createdAppsWithoutStatus);
                foreach (App appToDelete in appsToCleanup)
                {
                    CloudAppEntity cloudAppEntity = appEntitiesInCloud.FirstOrDefault(x => x.Source.Id == appToDelete.ID);
                    _syncHelper.DeleteApp(credentials.CloudUri, credentials.ApiPath, hawkCredential, cloudAppEntity);
                }
            });
        }

        /// <summary>
        /// batch is a deferred Select, so each CreateApp starts only when the foreach reaches it
        /// and is awaited before the next one starts; creations therefore run one after another.
        /// Only entities from successful results are returned, and failed apps are marked Fail and
        /// logged by the continuation.
        /// </summary>
        private async Task<IEnumerable<CloudAppEntity>> CreateApps(List<App> appsToCreate, HawkCredential hawkCredential, CloudCredentials credentials)
        {
            IEnumerable<Task<AppCreateResult>> batch = appsToCreate.Select(app =>
                 CreateApp(app, hawkCredential, credentials).ContinueWith(a =>
                 {
                     // Reading a.Result would rethrow if CreateApp had faulted, but CreateApp
                     // turns exceptions into a failed result, so the continuation normally sees a
                     // completed result.
                     if (a.Result.Success == false)
                     {
                         SetAppSyncStatus(app, SyncAppStatusEnum.Fail, credentials);
                         _logger.Error($"AppId='{app.ID}' could not be created. Reason='{a.Result.ErrorMessage}'");

                     }
                     return a.Result;
                 }));

            List<CloudAppEntity> createdApps = new List<CloudAppEntity>();
            foreach (Task<AppCreateResult> task in batch)
            {
                AppCreateResult createResult = await task;
                if (createResult.Success)
                {
                    createdApps.Add(createResult.CreatedAppEntity);
                }
            }
            return createdApps;
        }

        /// <summary>
        /// The status row is written as Ongoing before the cloud call, so a row exists for these
        /// credentials even if creation then fails.
        /// </summary>
        private async Task<AppCreateResult> CreateApp(App app, HawkCredential hawkCredential, CloudCredentials credentials)
        {
            SetAppSyncStatus(app, SyncAppStatusEnum.Ongoing, credentials);

            try
            {
                return await _syncHelper.CreateApp(credentials.CloudUri, credentials.ApiPath, hawkCredential, app.Name, app.ID);
            }
            catch (Exception ex)
            {
                SetAppSyncStatus(app, SyncAppStatusEnum.Fail, credentials);
                return new AppCreateResult { Success = false, ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Finds or creates the status row for this app and credentials; a new row is given an
        /// identity with Identify before it is added. A failed Update or Add is swallowed, so the
        /// status may not persist, yet the debug line is still logged.
        /// </summary>
        private void SetAppSyncStatus(App app, SyncAppStatusEnum status, CloudCredentials credentials)
        {
            _securityWorkScope.WorkElevated((IModelRepository<CloudAppSyncStatus> cloudAppSyncStatusRepository) =>
            {
                bool isExistingCloudAppSyncStatus = true;
                CloudAppSyncStatus cloudAppSyncStatus = cloudAppSyncStatusRepository.GetOrDefault(x => x.App != null && x.App.ID == app.ID && x.CloudCredentials != null && x.CloudCredentials.ID == credentials.ID);
                if (cloudAppSyncStatus == null)
                {
                    isExistingCloudAppSyncStatus = false;
                    cloudAppSyncStatus = new CloudAppSyncStatus { App = app, CloudCredentials = credentials };
                    cloudAppSyncStatus.Identify();
                }

                cloudAppSyncStatus.SyncAppStatus = status;
                // Ongoing stamps SyncLastStarted, which the up-to-date check in SyncStream
                // compares with the app's last reload time; Success stamps
                // SyncLastSuccessfulEnded; Fail stamps neither.
                switch (cloudAppSyncStatus.SyncAppStatus)
                {
                    case SyncAppStatusEnum.Ongoing:
                        cloudAppSyncStatus.SyncLastStarted = DateTime.UtcNow;
                        break;
                    case SyncAppStatusEnum.Success:
                        cloudAppSyncStatus.SyncLastSuccessfulEnded = DateTime.UtcNow;
                        break;
                }

                try {
                    if (isExistingCloudAppSyncStatus)
                    {
                        cloudAppSyncStatusRepository.Update(cloudAppSyncStatus);
                    }
                    else
                    {
                        cloudAppSyncStatusRepository.Add(cloudAppSyncStatus);
                    }
                }
                catch
                {
                    // Changed by someone else, skip update
                }

                _logger.Debug($"AppID='{app.ID}' Status='{status}'");
            });
        }

        /// <summary>
        /// Only cloud entities whose source id matches an app in apps are processed, so entities
        /// for up-to-date apps are skipped. Exports run one at a time inside the loop, while the
        /// uploads they feed start at once and run concurrently.
        /// </summary>
        private async Task SyncApps(IEnumerable<CloudAppEntity> cloudAppEntities, IEnumerable<App> apps, HawkCredential hawkCredential, CloudCredentials credentials)
        {
            List<Task<AppSyncResult>> batch = new List<Task<AppSyncResult>>();
            foreach (CloudAppEntity appEntity in cloudAppEntities)
            {
                App app = apps.FirstOrDefault(x => x.ID == appEntity.Source.Id);
                if (app == null)
                {
                    continue;
                }

                string exportFilePath;
                try
                {
                    SetAppSyncStatus(app, SyncAppStatusEnum.Ongoing, credentials);
                    exportFilePath = ExportApp(app);
                }
                catch (EntityNotFoundException)
                {
                    //App got removed - its OK should be fixed automatically in next update
                    continue;
                }
                catch (Exception ex)
                {
                    _logger.Error($"AppID='{app.ID}' was not synced to cloud. Failed exporting app", ex);
                    SetAppSyncStatus(app, SyncAppStatusEnum.Fail, credentials);
                    continue;
                }

                // The continuation records the final status, logs any failure and deletes the
                // temporary export file whether the upload succeeded or not. Reading a.Result is
                // safe here because SyncApp catches its own exceptions.
                Task<AppSyncResult> syncTask = SyncApp(appEntity, app, hawkCredential, exportFilePath, credentials).ContinueWith(a =>
                {
                    SetAppSyncStatus(app, a.Result.Success ? SyncAppStatusEnum.Success : SyncAppStatusEnum.Fail, credentials);
                    if (a.Result.Success == false)
                    {
                        _logger.Error($"AppID='{app.ID}' was not synced to cloud. Reason='{a.Result.ErrorMessage}'");
                    }
                    _fileSystem.FileDelete(exportFilePath);
                    return a.Result;
                });
                batch.Add(syncTask);
            }

            // The results are not used, because each continuation has already recorded its app's
            // outcome; awaiting every task only holds SyncApps open until all uploads are done.
            foreach (Task<AppSyncResult> task in batch)
            {
                AppSyncResult syncResult = await task;
            }
        }

        /// <summary>
        /// Any exception from the upload marks the app Fail, is logged, and is returned as a failed
        /// AppSyncResult carrying the exception message, so the caller's continuation never faults.
        /// </summary>
        private async Task<AppSyncResult> SyncApp(CloudAppEntity appEntity, App app, HawkCredential hawkCredential, string exportFilePath, CloudCredentials credentials)
        {
            try
            {
                return await _syncHelper.AddUpdateAppData(credentials.CloudUri, credentials.ApiPath, hawkCredential, appEntity, exportFilePath);
            }
            catch (Exception ex)
            {
                SetAppSyncStatus(app, SyncAppStatusEnum.Fail, credentials);

                _logger.Error($"AppID='{app.ID}' was not synced to cloud.", ex);
                return new AppSyncResult
                {
                    AppId = app.ID,
                    ErrorMessage = ex.Message,
                    Success = false
                };
            }
        }

        private string ExportApp(App app)
        {
            // The export file sits in the temp folder and is named after the lower-cased app id
            // with an .appexport extension, so each app reuses one path across passes.
            string exportFilePath = Path.Combine(Path.GetTempPath(), string.Format(CultureInfo.InvariantCulture, "{0}.appexport", app.ID.ToString().ToLowerInvariant()));
            try
            {
                // A leftover file from an earlier pass is removed first; a failed delete is
                // ignored.
                _fileSystem.FileDelete(exportFilePath);
            }
            catch
            {
            }

            _securityWorkScope.WorkElevated((IUserContext userContext) =>
            {
                // The export runs elevated with the current user context and writes to
                // exportFilePath; the caller deletes the file once the upload finishes.
                _appExporter.ExportApp(app.ID, app.Name, Guid.NewGuid(), _exportHelper.GetSourceObjectIds(app), _exportHelper.GetSegmentIds(app), _exportHelper.GetInternalIds(app), userContext, exportFilePath);
            });
            return exportFilePath;
        }

        /// <summary>
        /// The stream counts as successful only when no Fail row exists for any app of this stream
        /// under these credentials. If the query throws, success stays false and the stream is
        /// marked Fail.
        /// </summary>
        private void UpdateStreamSyncStatusFromResult(Guid streamId, CloudCredentials credentials)
        {
            bool success = false;
            try
            {
                _securityWorkScope.WorkElevated((IModelRepository<CloudAppSyncStatus> cloudAppSyncStatusRepository) =>
                {
                    CloudAppSyncStatus appWithHighestSyncStatus = cloudAppSyncStatusRepository
                        .GetOrDefault(x => x.App != null && x.App.Stream != null && x.App.Stream.ID == streamId &&
                                           x.SyncAppStatus == SyncAppStatusEnum.Fail && x.CloudCredentials != null && x.CloudCredentials.ID == credentials.ID);
                    success = appWithHighestSyncStatus == null;
                });
            }
            catch
            {
                // OK
            }

            UpdateStreamSyncStatus(streamId, success ? SyncStreamStatusEnum.Success : SyncStreamStatusEnum.Fail, credentials);
        }

        /// <summary>
        /// Only an existing stream status row for this stream and these credentials is updated;
        /// without one nothing is written or logged. Success stamps SyncLastSuccessfulEnded,
        /// Ongoing stamps SyncLastStarted, and Fail stamps neither. Unlike SetAppSyncStatus, a
        /// failing Update is not caught here.
        /// </summary>
        private void UpdateStreamSyncStatus(Guid streamId, SyncStreamStatusEnum status, CloudCredentials credentials)
        {
            _securityWorkScope.WorkElevated((IModelRepository<CloudStreamSyncStatus> cloudStreamSyncStatusRepository) =>
            {
                CloudStreamSyncStatus syncStreamStatus = cloudStreamSyncStatusRepository.GetOrDefault(x => x.Stream != null && x.Stream.ID == streamId && x.CloudCredentials != null && x.CloudCredentials.ID == credentials.ID);
                if (syncStreamStatus == null)
                {
                    return;
                }

                syncStreamStatus.SyncStreamStatus = status;
                if (status == SyncStreamStatusEnum.Success)
                {
                    syncStreamStatus.SyncLastSuccessfulEnded = DateTime.UtcNow;
                }
                else if (status == SyncStreamStatusEnum.Ongoing)
                {
                    syncStreamStatus.SyncLastStarted = DateTime.UtcNow;
                }

                _logger.Debug($"StreamID='{streamId}' Status='{status}'");
                cloudStreamSyncStatusRepository.Update(syncStreamStatus);
            });
        }

    }
}
