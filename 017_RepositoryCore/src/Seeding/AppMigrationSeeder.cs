/*
 * On a product upgrade of an existing install, resets app migration bookkeeping so every app ends
 * up with a pending migration status. Seed checks the version info. One work scope then supplies
 * privileges and the AppStatus and App repositories. Inside a separate transaction with security
 * disabled, it deletes import statuses, marks existing migration statuses pending, and adds
 * pending migration statuses for apps that lack one. That order lets the last step see the
 * statuses the first two left.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Ioc;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Core.Repository.Common;
using Repository.Core.Security;

namespace Repository.Core.Seeding
{
    internal partial class AppMigrationSeeder : ISeeder
    {
        private readonly ITransactionUtility _transactionUtility;
        private readonly IWorkScope _workScope;

        public AppMigrationSeeder(ITransactionUtility transactionUtility, IWorkScope workScope)
        {
            _transactionUtility = transactionUtility;
            _workScope = workScope;
        }

        public string Name => "app migration";

        public int Priority()
        {
            // Fixed value 9. Ordering against other seeders is decided by whatever consumes
            // ISeeder.
            return 9;
        }

        public bool Seed(VersionInfo versionInfo)
        {
            // Work happens only when upgrading an existing installation. A new install, or a start
            // that is not a product upgrade, returns false and changes nothing.
            if (versionInfo.IsNewInstallation || !versionInfo.IsProductUpgrade)
                return false;

            AppMigrationStatusCleanup();

            return true;
        }

        private void AppMigrationStatusCleanup()
        {
            _workScope.Work<IPrivileges, IModelRepository<AppStatus>, IModelRepository<App>>((privileges, appStatusRepository, appRepository) =>
            {
                _transactionUtility.RunInSeparateTransaction(() =>
                {
                    // The using block restores security once the three steps finish, even if one
                    // of them throws.
                    using (privileges.DisableSecurity())
                    {
                        DeleteAllImportAppStatuses(appStatusRepository);
                        SetAllMigrationAppStatusToPending(appStatusRepository);
                        CreateMissingMigrationAppStatus(appRepository, appStatusRepository);
                    }
                });
            });
        }

        private static void DeleteAllImportAppStatuses(IModelRepository<AppStatus> appStatusRepository)
        {
            // Ids are collected first and then removed in one DeleteMany call; with no import
            // statuses the list is empty.
            var importArtifactAppStatusIds = appStatusRepository.GetAll(x => x.StatusType == StatusTypeEnum.Import).Select(x => x.ID).ToList();
            appStatusRepository.DeleteMany(importArtifactAppStatusIds);
        }

        private static void SetAllMigrationAppStatusToPending(IModelRepository<AppStatus> appStatusRepository)
        {
            var migratorAppStatuses = appStatusRepository.GetAll(x => x.StatusType == StatusTypeEnum.Migration);
            // The bulk update sets only these two properties, looked up by name through
            // reflection. Renaming either property on AppStatus makes GetProperty return null.
            var properties = new List<EntityFramework.Extensions.PropertyChange>
            {
                new EntityFramework.Extensions.PropertyChange(typeof(AppStatus).GetProperty("StatusMessage"), "Set to pending during database seeding"),
                new EntityFramework.Extensions.PropertyChange(typeof(AppStatus).GetProperty("StatusValue"), (int)Resource.AppStatusMigration.Pending),
            };
            appStatusRepository.UpdateMany(migratorAppStatuses, properties);
        }

        /// <summary>
        /// Every app without a migration status gets one, pending.
        /// </summary>
        private static void CreateMissingMigrationAppStatus(IModelRepository<App> appRepository, IModelRepository<AppStatus> appStatusRepository)
        {
            // Migration statuses with no App are filtered out so x.App.ID is never read through
            // null. The HashSet makes each membership test below constant time.
            var appIdsWithStatus = new HashSet<System.Guid>(appStatusRepository.GetAll(x => x.StatusType == StatusTypeEnum.Migration && x.App != null).Select(x => x.App.ID));
            var missingAppStatuses = appRepository.GetAll().Where(app => !appIdsWithStatus.Contains(app.ID)).Select(app =>
            {
                // The App carries only the existing app's ID, linking the new status to that app
                // by key.
                var appStatus = new AppStatus
                {
                    App = new App { ID = app.ID },
                    StatusType = StatusTypeEnum.Migration,
                    StatusValue = (int)Resource.AppStatusMigration.Pending,
                    StatusMessage = "Set to pending during database seeding"
                };
                appStatus.Identify();
                return appStatus;
            }).ToList();
            // AddMany is skipped when every app already has a migration status; for example, three
            // apps that all have one produce an empty list.
            if (missingAppStatuses.Any())
                appStatusRepository.AddMany(missingAppStatuses);
        }
    }
}
