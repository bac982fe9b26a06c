/*
 * Publishes one app to a stream and unpublishes batches of apps, each inside a transaction run
 * through ITransactionUtility. Publish first rejects an app that already has a stream. Then, under
 * one lock shared by every instance, it checks the enterprise license's app limit, sets the
 * stream, the publish time and the published flag, and publishes the owner's objects through
 * IAppObjectActions. UnpublishMany clears those fields, unpublishes the apps' published objects
 * and saves the apps. Both methods open a security allowance for the operation and do their
 * repository writes with security disabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Licensing;
using Repository.Core.Repository.Common;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation;

namespace Repository.Core.Resource.Support
{
    public class AppActions : IAppActions
    {
        private readonly IPrivileges _privileges;
        private readonly IUserContext _userContext;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;
        private readonly ILicenseVault _licenseVault;
        /// <summary>
        /// Lazy, so the stream repository is only resolved when Publish first reads `.Value` to
        /// load the target stream.
        /// </summary>
        private readonly Lazy<IModelRepository<Stream>> _streamRepository;
        private readonly IModelRepository<App> _appRepository;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly ITransactionUtility _transactionUtility;
        private readonly IAppObjectActions _appObjectActions;
        private readonly ISecurityAllowance _securityAllowance;

        public AppActions(
            IPrivileges privileges,
            IUserContext userContext,
            ILogMaster logMaster,
            IQSLogManager logManager,
            ILicenseVault licenseVault,
            Lazy<IModelRepository<Stream>> streamRepository,
            IModelRepository<App> appRepository,
            IModelRepository<AppObject> appObjectRepository,
            IAppObjectActions appObjectActions,
            ITransactionUtility transactionUtility,
            ISecurityAllowance securityAllowance)
        {
            _privileges = privileges;
            _userContext = userContext;
            _logMaster = logMaster;
            _logManager = logManager;
            _licenseVault = licenseVault;
            _streamRepository = streamRepository;
            _appRepository = appRepository;
            _appObjectRepository = appObjectRepository;
            _appObjectActions = appObjectActions;
            _transactionUtility = transactionUtility;
            _securityAllowance = securityAllowance;
        }

        public App Publish(App app, Guid streamId)
        {
            // Runs outside the try, so the already-published ValidationFailedException reaches the
            // caller unwrapped.
            ValidateAppNotPublished(app);
            try
            {
                // When no license is returned, the app-limit check below is skipped and publishing
                // proceeds.
                var license = this._licenseVault.GetCurrentLicense(LicenseProductLevel.Enterprise, this._userContext, false);
                // The lock object is static, so the limit count and the publish that follows are
                // serialized across all AppActions instances in the process. A second publish only
                // counts apps after the first has finished its transaction.
                lock (_publishLock)
                {
                    if (license != null)
                    {
                        ValidateLicense(license.NumberOfApps);
                    }
                    _transactionUtility.RunInTransaction(() =>
                    {
                        Stream stream = this._streamRepository.Value.Get(streamId);
                        // The allowance for this app and stream stays open until the app update
                        // and the object publishing are done.
                        using (this._securityAllowance.PublishApp(app, stream))
                        {
                            app.Stream = stream;
                            app.PublishTime = DateTime.UtcNow;
                            app.Published = true;
                            using (_privileges.DisableSecurity())
                            {
                                // `app` is replaced by the instance the repository returns, so the
                                // object query below and the method's result both use the saved
                                // app.
                                app = this._appRepository.Update(app, false);
                                // Only this app's objects owned by the app's owner are published,
                                // excluding those of type "userstate". Objects owned by other
                                // users keep their current state.
                                IEnumerable<AppObject> objects = this._appObjectRepository.GetAll((AppObject o) => (o.App != null &&
                                                                                                                   o.App.ID == app.ID &&
                                                                                                                   o.Owner != null &&
                                                                                                                   o.Owner.ID == app.Owner.ID &&
                                                                                                                   o.ObjectType != "userstate"));
                                // The true argument marks these objects approved as they are
                                // published.
                                _appObjectActions.PublishMany(objects, true);
                            }
                        }
                    });
                }
            }
            catch (PersistenceFailedException exc)
            {
                // Only persistence failures are rewrapped with a localized message carrying the
                // app ID; SecurityException and validation errors propagate as thrown.
                throw new PersistenceFailedException(new LocalizedResource(() => QRS.repository_core_repository_apprepository_publish_failed, app.ID), exc);
            }
            return app;
        }

        public IEnumerable<App> UnpublishMany(IEnumerable<App> apps)
        {
            // `apps` is enumerated three times (foreach, Select, UpdateMany). The in-memory
            // changes only reach UpdateMany if every pass yields the same objects, as a list or
            // array does.
            _transactionUtility.RunInTransaction(() =>
            {
                using (_securityAllowance.UnpublishApps(apps))
                {
                    foreach (App app in apps)
                    {
                        app.Stream = null;
                        // SQLMinValue is the "never published" time, the same value
                        // AppObjectActions uses when unpublishing objects.
                        app.PublishTime = DateTimeUtilities.SQLMinValue;
                        app.Published = false;
                        // `new Guid()` equals Guid.Empty, so the target app link is cleared.
                        app.TargetAppId = new Guid();
                    }
                    using (_privileges.DisableSecurity())
                    {
                        var appIds = apps.Select(item => item.ID).ToList();
                        // Only objects that are currently published are unpublished, and in the
                        // same transaction as the apps, before the apps themselves are saved.
                        var appObjs = _appObjectRepository.GetAll(item => item.App != null && appIds.Contains(item.App.ID) && item.Published).ToList();
                        _appObjectActions.UnpublishMany(appObjs);
                        // The method returns the collection UpdateMany gives back, not the one
                        // passed in.
                        apps = _appRepository.UpdateMany(apps);
                    }
                }
            });
            return apps;
        }

        /// <summary>
        /// "Published" is judged by a stream with a non-empty ID, not by the Published flag. A
        /// failure writes an Information service log entry with code 404 and then throws.
        /// </summary>
        private void ValidateAppNotPublished(App app)
        {
            if (app.Stream != null && app.Stream.ID != Guid.Empty)
            {
                var err = string.Format(CultureInfo.InvariantCulture, "App with id '{0}' and name '{1}' was already published in stream with id '{2}'", app.ID, app.Name, app.Stream.ID);
                _logMaster.AddServiceLogging(_logManager, this.GetType(), QSLogLevel.Information, this._userContext, app.ID.ToString(), app.Name, "/qrs/app/publish", UseCase.PublishApp, 404, "Publish app failed", err, null);
                throw new ValidationFailedException(
                new[] {
                            new BrokenRule(app,() => QRS.repository_core_repository_apprepository_app_already_published)
                        });
            }
        }

        private void ValidateLicense(int licenseNumberOfApps)
        {
            // Any negative limit means unlimited. Zero forbids publishing outright. Otherwise the
            // limit counts apps that have a stream and no AppSeedInfos: with a limit of 5 and 5
            // such apps already present, the count 5 >= 5 throws. Security is disabled so the
            // count covers all apps, not only those the user can see.
            if (licenseNumberOfApps > -1)
            {
                using (_privileges.DisableSecurity())
                {
                    if (licenseNumberOfApps == 0 || _appRepository.GetAll(x => x.Stream != null && x.AppSeedInfos.Any() == false).Count() >= licenseNumberOfApps)
                    {
                        throw new SecurityException(() => QRS.repository_core_repository_apprepository_publish_limit_reached);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so it is one lock for the whole process rather than one per instance.
        /// </summary>
        private static readonly object _publishLock = new object();
    }
}
