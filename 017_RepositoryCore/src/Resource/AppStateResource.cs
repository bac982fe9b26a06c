/*
 * Decides whether an app is enabled by comparing its migration hash with the system's current
 * migration hash, and GetState returns that flag for an app looked up by id.
 */
using System;

using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    //  [API]
    //  User: Engine
    //  User: User

    //  API Section: Repository
    //  API Section: Repository.Server

    //  API Action: Repository.Application.AppState:Get
    //  -> Repository.Application.App:Read

    internal class AppStateResource : IAppStateResource
    {
        private readonly IModelRepository<App> _appRepository;
        private readonly ISystemInformation _systemInformation;
        private const string MIGRATION_HASH_FOR_TEST = "Migration_Hash_For_Test";
        public AppStateResource(IModelRepository<App> appRepository, ISystemInformation systemInformation)
        {
            _appRepository = appRepository;
            _systemInformation = systemInformation;
        }

        /// <summary>
        /// A null app is reported as not enabled.
        /// </summary>
        public static bool AppIsEnabled(App app, ISystemInformation systemInformation)
        {
            return app != null && AppIsEnabled(app.MigrationHash, systemInformation);
        }

        public static bool AppIsEnabled(string appMigrationHash, ISystemInformation systemInformation) {
            return AppIsEnabled(appMigrationHash, systemInformation.AppMigrationHash);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the test hash enables an app regardless of the
        /// system hash. For example, system hash "" and app hash "Migration_Hash_For_Test" gives
        /// true, while system hash "" and app hash "" gives false.
        /// </summary>
        public static bool AppIsEnabled(string appMigrationHash, string systemMigrationHash)
        {
            return !String.IsNullOrWhiteSpace(systemMigrationHash) && systemMigrationHash == appMigrationHash 
                || appMigrationHash == MIGRATION_HASH_FOR_TEST;
        }

        public AppState GetState(Guid id)
        {
            _appRepository.Get(id, false);
            return new AppState()
            {
                AppIsEnabled = AppIsEnabled(_appRepository.Get(id, false), _systemInformation)
            };
        }
    }
}
