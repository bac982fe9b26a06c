/*
 * Exposes two audited REST operations for app migration: one asks the migrator to start migrating
 * an app, and the other reports a finished migration back to it. Both first record the app id and
 * a success message in the user context's additional info, then delegate to the migrator. The
 * completion path builds a migration-type app status from the incoming document and translates its
 * external status code through a fixed lookup table.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public class AppMigrationResource : IAppMigrationResource
    {
        private readonly IAppMigrator _appMigrator;
        private readonly IUserContext _userContext;

        public AppMigrationResource(IAppMigrator appMigrator, IUserContext userContext)
        {
            _appMigrator = appMigrator;
            _userContext = userContext;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.AppMigration, AuditActivityLog = true)]
        public void MigrateApp(Guid id)
        {
            // The audit details are written only when the dictionary exists; if it is null, they
            // are skipped, but the migrator call still runs.
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "App with id '{0}' will be asynchronously migrated", id);
            }
            _appMigrator.MigrateApp(id);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, UseCase = UseCase.AppMigration, AuditActivityLog = true)]
        public void MigrationCompleted(AppMigrationStatus statusDocument, Guid id)
        {
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-ObjectId"] = id.ToString();
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Migration completed of app with id '{0}'. Status message is '{1}'", id, statusDocument.Message);
            }
            // The modified flag is passed separately from the built status, and that status
            // identifies its app by the document's own Id rather than by the id argument.
            _appMigrator.MigrationCompleted(id, statusDocument.HasBeenModified, GetAppStatus(statusDocument));
        }

        private static AppStatus GetAppStatus(AppMigrationStatus statusDocument)
        {
            return new AppStatus
            {
                App = new App
                {
                    ID = statusDocument.Id
                },
                StatusType = StatusTypeEnum.Migration,
                StatusValue = GetMigrationStatusValue(statusDocument.Status),
                StatusMessage = statusDocument.Message,
            };
        }

        private static int GetMigrationStatusValue(int status)
        {
            int result;
            // Codes that are not in the table fall back to 0; for example, status 0 yields 3,
            // while status 7 yields 0.
            if (_externalToInternalStatusValueMap.TryGetValue(status, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// The table is not one-to-one: the external codes -1, 3 and 4 all map to the internal
        /// value 2.
        /// </summary>
        private static readonly ReadOnlyDictionary<int, int> _externalToInternalStatusValueMap = new ReadOnlyDictionary<int, int>
            (new System.Collections.Generic.Dictionary<int, int>{
                {-1, 2}, 
                {0, 3}, 
                {1, 4}, 
                {2, 1}, 
                {3, 2}, 
                {4, 2}});
    }
}
