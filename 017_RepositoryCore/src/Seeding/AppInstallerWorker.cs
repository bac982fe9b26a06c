/*
 * Carries out default-app install jobs one at a time. For each job with a legacy seed info, it
 * first copies the earlier installed app under a versioned name and records that copy as legacy.
 * It then imports the new app file, either replacing the legacy app's content or adding a fresh
 * app. The import goes through IAppInstallerUtil's retry loop. The seed-info bookkeeping, stream
 * publishing, reload task and schedule are then written inside one transaction. A failed copy is
 * tolerated only for versions listed in _brokenDefaultAppsVersions; any other failure is logged
 * and rethrown, which also stops the rest of the batch.
 */
namespace Repository.Core.Seeding
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Garvovex.Sense.ExtendedFramework.Extensions;
    using Garvovex.Sense.Logging;
    using global::Repository.Core.Repository.Common;
    using global::Repository.Core.Resource.Support;
    using global::Repository.Core.Seeding.Support;
    using global::Repository.Domain.Exceptions;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository.Common;
    using Stream = global::Repository.Domain.Model.Stream;


    internal class AppInstallerWorker : IAppInstallerWorker
    {
        private const string DefaultAppReloadSchemaIncrementDescription = "0 1 0 0";

        private const IncrementOptionEnum DefaultAppReloadSchemaIncrementOption = IncrementOptionEnum.daily;

        private const int DefaultAppMaxInstallationRetries = 5;

        /// <summary>
        /// Together with DefaultAppMaxInstallationRetries this makes a failing import run up to
        /// five times, with a one-minute sleep after each failed try.
        /// </summary>
        private static readonly TimeSpan DefaultAppRetryDelay = new TimeSpan(0, 1, 0);

        private readonly IAppInstallerUtil _appInstallerUtil;

        private readonly IAppInstallerWorkerSupport _appInstallerWorkerSupport;

        private readonly IModelRepository<App> _appRepository;

        private readonly ICreationHelper _creationHelper;

        private readonly IQSLog _log;

        private readonly IModelRepository<SchemaEvent> _schemaRepository;

        private readonly IModelRepository<AppSeedInfo> _seedInfoRepository;

        private readonly IModelRepository<Stream> _streamRepository;

        private readonly IModelRepository<ReloadTask> _taskRepository;

        private readonly ITransactionUtility _transactionUtility;

        /// <summary>
        /// Legacy product versions, matched by case-insensitive prefix in IsBrokenVersion, whose
        /// failed copy is only logged so the new app still replaces the old one.
        /// </summary>
        private readonly string[] _brokenDefaultAppsVersions = new[]
        {
            "2.0",
            "2.1"
        };

        private readonly IAppActions _appActions;

        public AppInstallerWorker(
            IModelRepository<AppSeedInfo> seedInfoRepository,
            IModelRepository<App> appRepository,
            IModelRepository<ReloadTask> taskRepository,
            IModelRepository<SchemaEvent> schemaRepository,
            IModelRepository<Stream> streamRepository,
            IAppInstallerWorkerSupport appInstallerWorkerSupport,
            ITransactionUtility transactionUtility,
            IAppInstallerUtil appInstallerUtil,
            ICreationHelper creationHelper,
            IAppActions appActions,
            IQSLogManager logManager)
        {
            this._seedInfoRepository = seedInfoRepository;
            this._appRepository = appRepository;
            this._taskRepository = taskRepository;
            this._schemaRepository = schemaRepository;
            this._streamRepository = streamRepository;
            this._appInstallerWorkerSupport = appInstallerWorkerSupport;
            this._transactionUtility = transactionUtility;
            this._appInstallerUtil = appInstallerUtil;
            this._creationHelper = creationHelper;
            this._appActions = appActions;
            this._log = logManager.GetLogger(Facility.MobileServer, this.GetType());
        }


        /// <summary>
        /// Logs how many jobs carry a new app and how many a legacy app (one job can count in
        /// both), then handles them in order; the first exception escapes and leaves later jobs
        /// untouched.
        /// </summary>
        public void Work(
            IEnumerable<AppInstallerWork> appInstallerWorks,
            string currentProductVersion)
        {
            this._log.DebugFormat(
                "{0} new apps will be installed, {1} will be copied. Product version is {2}",
                appInstallerWorks.Count(work => work.NewApp != null),
                appInstallerWorks.Count(work => work.LegacySeedInfo != null),
                currentProductVersion);
            foreach (var work in appInstallerWorks)
            {
                this.Work(work, currentProductVersion);
            }
        }

        /// <summary>
        /// The legacy copy comes before the new-app step because on upgrade HandleNewApp replaces
        /// the legacy app by ID, so the copy is what keeps the earlier version under its versioned
        /// name.
        /// </summary>
        public void Work(
            AppInstallerWork work,
            string currentProductVersion)
        {
            if (work.LegacySeedInfo != null)

            {
                this._log.InfoFormat(
                    "Copying and renaming legacy default application {0}, Id={1} ..",
                    work.LegacySeedInfo.App.Name,
                    work.LegacySeedInfo.App.ID);
                try
                {
                    var copyApp = this.HandleLegacyApp(work);

                    this._log.InfoFormat(
                        CultureInfo.InvariantCulture,
                        "Default application {0}, Id={1} copied to new app named {2}, Id={3} ..",
                        work.LegacySeedInfo.App.Name,
                        work.LegacySeedInfo.App.ID,
                        copyApp.Name,
                        copyApp.ID);
                }
                catch (Exception e)
                {
                    // A copy failure for an old version such as '2.1.4' is only logged, and the
                    // method goes on to the new-app step; for any other version it is rethrown and
                    // the new app is not installed.
                    if (this.IsBrokenVersion(work.LegacySeedInfo.ProductVersion))
                    {
                        this._log.InfoFormat(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "It was not possible to copy the default application {0}, Id={1} version={2} it will simply be republished with the new version.",
                                work.LegacySeedInfo.App.Name,
                                work.LegacySeedInfo.App.ID,
                                work.LegacySeedInfo.ProductVersion),
                            e);
                    }
                    else
                    {
                        this._log.InfoFormat(
                            "Failed to copying and renaming legacy default application {0}, Id={1} ..",
                            work.LegacySeedInfo.App.Name,
                            work.LegacySeedInfo.App.ID);
                        throw;
                    }
                }
            }

            if (work.NewApp != null)

            {
                this._log.InfoFormat("Adding default application {0} ..", work.NewApp.Name);

                try
                {
                    var newApp = this.HandleNewApp(work, currentProductVersion);
                    this._log.InfoFormat(
                        "Default application {0}, Id={1} added",
                        newApp.Name,
                        newApp.ID);
                }
                catch (Exception)
                {
                    // Rethrown after the warning so the caller sees the failure; the batch loop in
                    // Work stops here as well.
                    this._log.Warn("Failed to install default application " + work.NewApp.Name + " .");
                    throw;
                }
            }
        }

        /// <summary>
        /// True when the version starts with any listed prefix, ignoring case: '2.1.4' matches
        /// '2.1', while '3.0.1' matches none.
        /// </summary>
        private bool IsBrokenVersion(string productVersion)
        {
            return _brokenDefaultAppsVersions.Any(version =>
                productVersion.StartsWith(version, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Imports the file with retries, then in one transaction records its seed info and, on
        /// first install only, publishes it and creates its reload task and schedule; returns the
        /// imported or replacing app.
        /// </summary>
        private App HandleNewApp(
            AppInstallerWork work,
            string currentProductVersion)
        {
            // A legacy seed info marks an upgrade, so Replace targets the legacy app's ID; without
            // one, Add imports a fresh app under the plain name.
            var upgrade = work.LegacySeedInfo != null;
            // retryCounter is already decremented when the callback runs, so the first failure
            // logs '4 attempts of 5 left' and the fifth logs 0, after which the last exception is
            // thrown.
            var app = _appInstallerUtil.SynchronouslySleepAndRetryIfFailing(
                func: () => upgrade
                    ? _appInstallerWorkerSupport.Replace(
                        work.NewApp.SourceFilePath,
                        work.NewApp.Name,
                        work.LegacySeedInfo.App.ID,
                        currentProductVersion)
                    : _appInstallerWorkerSupport.Add(
                        work.NewApp.SourceFilePath,
                        work.NewApp.Name),
                numberOfAttempts: DefaultAppMaxInstallationRetries,
                delayBetweenAttempts: DefaultAppRetryDelay,
                failAfterRetry: retryCounter => _log.Warn(
                    Format.AsInvariant(FormattableStringFactory.Create("Failed attempt to upload default application {0}. {1} attempts of {2} left.",
                    work.NewApp.Name,
                    retryCounter,
                    DefaultAppMaxInstallationRetries)))
            );

            this._transactionUtility.RunInTransaction(() =>
            {
                var seedInfo = new AppSeedInfo
                {
                    App = app,
                    SeedId = work.NewApp.SeedId,
                    ProductVersion = currentProductVersion,
                    Legacy = false
                };

                // If a seed info already points at this app's ID it is updated to the new seed ID
                // and version and marked non-legacy; otherwise the new record is added.
                _creationHelper.AddOrUpdate<AppSeedInfo>(
                    seedInfo,
                    existing =>
                    {
                        existing.SeedId = work.NewApp.SeedId;
                        existing.ProductVersion = currentProductVersion;
                        existing.Legacy = false;
                    },
                    si => si.App.ID.Equals(app.ID)
                );

                // These are created on first time install only
                if (work.LegacySeedInfo == null)
                {
                    // Publish the new app to the Monitoring Apps stream
                    if (_streamRepository.ExistsByID(SeedConstants.MonitoringAppsStreamId))
                    {
                        // Skipped when the monitoring stream does not exist, so its absence does
                        // not fail the install.
                        _appActions.Publish(app, SeedConstants.MonitoringAppsStreamId);
                    }

                    // Create a manual reload task
                    var reloadTask = new ReloadTask
                    {
                        Name = "Reload " + app.Name,
                        App = app,
                        Enabled = true,
                        TaskType = TaskTypeEnum.Reload
                    };
                    // The task is identified and added before the schema event that references it
                    // is built.
                    this._taskRepository.Identify(reloadTask);
                    this._taskRepository.Add(reloadTask);

                    // Create a reload task schema event
                    var schemaEvent = new SchemaEvent
                    {
                        Name = reloadTask.Name + " Schema",
                        Enabled = true,
                        EventType = EventTypeEnum.Schema,
                        StartDate = DateTime.Now + TimeSpan.FromMinutes(5),
                        IncrementDescription = DefaultAppReloadSchemaIncrementDescription,
                        IncrementOption = DefaultAppReloadSchemaIncrementOption,
                        ExpirationDate = DateTime.MaxValue - TimeSpan.FromDays(1),
                        ReloadTask = reloadTask,
                        UserSyncTask = null,
                        ExternalProgramTask = null
                    };
                    // The event built above first fires five minutes from now and repeats with the
                    // daily increment option until one day before DateTime.MaxValue.
                    this._schemaRepository.Identify(schemaEvent);
                    this._schemaRepository.Add(schemaEvent);
                }
            });

            return app;
        }

        /// <summary>
        /// Copies the legacy app under '&lt;name&gt;_&lt;old version&gt;', e.g. 'App' at '2.1.0'
        /// becomes 'App_2.1.0', and records the copy as a legacy seed with the old seed ID and
        /// version.
        /// </summary>
        public App HandleLegacyApp(
            AppInstallerWork work)
        {
            var legacySeedInfo = work.LegacySeedInfo;
            // The copy is made before and outside the transaction, so the transaction groups only
            // the seed-info insert with the optional delete.
            var appCopy = _appInstallerWorkerSupport
                .MakeCopy(legacySeedInfo.App.ID, legacySeedInfo.App.Name + "_" + legacySeedInfo.ProductVersion);

            this._transactionUtility.RunInTransaction(() =>
            {
                var seedInfo = new AppSeedInfo
                {
                    App = appCopy,
                    Legacy = true,
                    SeedId = legacySeedInfo.SeedId,
                    ProductVersion = legacySeedInfo.ProductVersion
                };
                seedInfo.Identify();
                this._seedInfoRepository.Add(seedInfo);

                // With no new app to install, the original legacy app is deleted and only the copy
                // remains; when a new app follows, the original stays so HandleNewApp can replace
                // it by ID.
                if (work.NewApp == null)
                {
                    this._appRepository.Delete(legacySeedInfo.App.ID);
                }
            });

            return appCopy;
        }
    }
}
