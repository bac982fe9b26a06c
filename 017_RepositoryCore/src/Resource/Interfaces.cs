using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Logging.Test;
using Repository.Core.Security.UserManagement;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Migration status.
    /// </summary>
    public enum AppStatusMigration
    {
        /// <summary>
        /// Defines unknown migration status.
        /// </summary>
        Unknown,

        /// <summary>
        /// Defines that migration was successful.
        /// </summary>
        Successful,

        /// <summary>
        /// Defines the migration failed.
        /// </summary>
        Failed,

        /// <summary>
        /// Defines that migration is pending.
        /// </summary>
        Pending,

        /// <summary>
        /// Defines that migration is ongoing.
        /// </summary>
        Ongoing
    }

    /// <summary>
    /// Interface of all L/IFrame app filled in with the default migration monitoring apps
    /// </summary>
    public interface IAppDefaultMonitoringAppsResource
    {
        /// <summary>
        /// Returns the pinput and loutput dmetadata apps
        /// </summary>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/defaultmonitoringapps", Public = false, ID = "81ee38e0-2f36-4ab1-a907-546c6a582cc0")]
        List<App> DefaultMonitoringApps();
    }

    /// <summary>
    /// Interface providing methods to download and cleanup exports.
    /// </summary>
    public interface IAppDownloadResource
    {
        /// <summary>
        /// <para>Download an exported application.</para>
        /// <para>
        ///     After the first successful request, the application can no longer be downloaded.
        /// </para>
        /// </summary>
        /// <param name="id">The application ID</param>
        /// <param name="exportTicketId">The Export Ticket Id.</param>
        /// <param name="localFilename">The local file name.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/{exportTicketId}/{localFilename}", ResponseIsFile = true, Public = true, ID = "c95fcd35-7d65-4746-8247-ac65e0caf578")]
        FileDownloadInfo Download(Guid id, Guid exportTicketId, string localFilename);
    }

    /// <summary>
    /// Interface for app export, DEPRECATED
    /// </summary>
    public interface IAppExportResource
    {
        /// <summary>
        /// DEPRECATED: This function should not be used anymore when the resource "DownloadAppAsync" is available.
        /// </summary>
        /// <remarks>
        /// This function is only kept in the current version in order to avoid breaking existing client code
        /// </remarks>
        /// <param name="id">Application ID.</param>
        /// <returns>A Guid.</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/export", Public = true, ID = "ab88a5df-f698-4785-b26c-af0e332e0906")]
        Guid DeprecatedExport(Guid id);

        /// <summary>
        /// Start an app export. Deprecated By: DownloadAppAsync.
        /// </summary>
        /// <param name="id">Application ID.</param>
        /// <param name="token">Export ticket ID.</param>
        /// <returns>Returns AppExportResponse, that has the name of the downloaded file.</returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/export/{token}", Public = true, ID = "a3817b61-c17a-4c85-9055-268caf914a2f")]
        AppExportResponse Export(Guid id, Guid token);

        /// <summary>
        /// Cancel an ongoing export.
        /// </summary>
        /// <param name="id">Application ID.</param>
        /// <param name="token">Export ticket ID.</param>
        /// <returns>Returns AppExportResponse WasSuccessful, that indicates weather the export was cancelled successfully (Wasn't downloaded while canceling).</returns>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/{id}/export/{token}", Public = true, ID = "b46297cf-350a-42b0-bcf3-881fbf94f4ee")]
        AppExportResponse Abort(Guid id, Guid token);
    }

    /// <summary>
    /// Handles app export.
    /// </summary>
    public interface IAppExporter
    {
        /// <summary>
        /// Initiates an async process that exports an application, DOES NOT start download.
        /// <returns>Returns a token that can be used to Abort or Download the task, when task is completed.</returns>
        /// </summary>
        Guid ExportApp(Guid appId, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext);

        /// <summary>
        /// Tries to cancel an export. If the token is already downloaded it will fail and return null.
        /// <returns>Returns an export result, since problems can happen during cancelation.</returns>
        /// </summary>
        AppExportResponse Abort(Guid id, Guid token, IUserContext userContext);

        /// <summary>
        /// Export an app. Download the request token afterward to get the qvf.
        /// <returns>Returns download link and app name.</returns>
        /// </summary>
        AppExportResponse ExportApp(Guid appId, Guid token, string appName, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, bool skipData = false);

        /// <summary>
        /// Export an app and save it to a location.
        /// </summary>
        void ExportApp(Guid appId, string appName, Guid token, IEnumerable<Guid> srcObjIds, IEnumerable<Guid> segmentIds, IEnumerable<Guid> internalIds, IUserContext userContext, string targetPath, bool skipData = false);

        /// <summary>
        /// Provides the current path of the application export file.
        /// </summary>
        string GetAppPath(Guid appId, Guid exportTicketId, IUserContext userContext);
    }

    /// <summary>
    /// Interface for all app related job resource.
    /// </summary>
    public interface IAppInternalResource
    {
        /// <summary>
        /// Interface for all app related job resource.
        /// </summary>
        /// <param name="id">App Id.</param>
        /// <returns>EngineAppInternal</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/get", Public = false, ID = "bcef3df3-f441-499a-8b64-5259c9c147c5")]
        EngineAppInternal GetEngineAppInternal(Guid id);
    }

    /// <summary>
    /// Interface for all app related job resource.
    /// </summary>
    public interface IAppMigrateResource
    {
        /// <summary>
        /// Returns an EngineAppBundle, the settings for all replacing the data in an existing template app with data from another app.
        /// The MigrationSettings in the EngineAppBundle indicates whether the app was modified.
        /// </summary>
        /// <param name="appChanges">The settings for the replacement.</param>
        /// <param name="id">App Id.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/migrate", BodyParameter = "appChanges", Public = false, ID = "2f9e4290-e65f-4eb4-b49e-1836919ace41")]
        EngineAppBundle Migrate(EngineAppChange appChanges, Guid id);
    }

    /// <summary>
    /// Interface for all app migration related job resource.
    /// </summary>
    public interface IAppMigrationResource
    {
        /// <summary>
        /// Migrate app
        /// </summary>
        /// <param name="id">App Id.</param>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/migrate", Public = true, ID = "d4f9ce1f-62fd-48e6-8c78-98c424b42087")]
        void MigrateApp(Guid id);

        /// <summary>
        /// Notify completion of migration
        /// </summary>
        /// <param name="statusDocument">App migration Status.</param>
        /// <param name="id">App Id.</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/migrationcompleted", BodyParameter = "statusDocument", Public = true, ID = "a4f9ce1f-62fd-48e6-8c78-98c424b42087")]
        void MigrationCompleted(AppMigrationStatus statusDocument, Guid id);

    }

    /// <summary>
    /// Provides an interface for the App Migrator class.
    /// </summary>
    public interface IAppMigrator
    {
        /// <summary>
        /// Triggers the migration of all apps that should be migrated.
        /// </summary>
        void TriggerAppMigrations();

        /// <summary>
        /// Triggers the migration of an App.
        /// </summary>
        /// <param name="appId">The id of the App for which we would like to create an App Mirgation document.</param>
        void MigrateApp(Guid appId);

        /// <summary>
        /// Upsert an App Migration Status Document with the statusValue.
        /// </summary>
        /// <param name="appId">The Id of the App we would like to create an App Migration Status Document for.</param>
        /// <param name="migrationCausedChanges">Whether the migration caused changes or not.</param>
        /// <param name="appStatus">The Status of the migration</param>
        void MigrationCompleted(Guid appId, bool migrationCausedChanges, AppStatus appStatus);

        /// <summary>
        /// Set all Migration States to Unknown.
        /// </summary>
        void SetPendingAndOngoingMigrationsToUnknown();

        /// <summary>
        /// Sets migration status.
        /// </summary>
        /// <param name="appId">Application id.</param>
        /// <param name="statusValue">Migration status value.</param>
        /// <param name="statusMessage">Status message.</param>
        void SetMigrationAppStatus(Guid appId, AppStatusMigration statusValue, string statusMessage);
    }

    /// <summary>
    /// Interface for all Privilege REST resource.
    /// </summary>
    public interface IAppObjectPrivilegesResource
    {
        /// <summary>
        /// Get privileges
        /// </summary>
        /// <param name="id">Application id.</param>
        /// <returns>ResourcePrivileges</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/privileges", Public = true, ID = "4e21466f-9e01-4edc-b4cd-9cfedba8f5f4")]
        List<ResourcePrivileges> GetPrivileges(Guid id);
    }

    /// <summary>
    /// Interface for all app related job resource.
    /// </summary>
    public interface IAppReplaceResource
    {
        /// <summary>
        ///  Replaces an app with the data from another app
        /// </summary>
        /// <param name="id">ID of the app to be replaced</param>
        /// <param name="appId">ID of the app to replace the data from</param>
        /// <returns>App</returns>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/replace?app={appId}", Public = true, ID = "a26375e5-5fb5-41e6-9117-ae145181caf0")]
        App Republish(Guid id, Guid appId);

        /// <summary>
        /// Replaces the app which target should be republished after publish with data from another app.
        /// </summary>
        /// <param name="id">ID of the app to replace the data from</param>
        /// <returns>App </returns>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/replace/target", Public = true, ID = "0a09ab7a-d4f6-4911-9b7f-dd952f2c2d79")]
        App RepublishTarget(Guid id);

        /// <summary>
        /// Returns an EngineAppBundle, the settings for all replacing the data in an existing template app with data from another app.
        /// </summary>
        /// <param name="appChanges">The settings for the replacement.</param>
        /// <param name="id">App Id.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/replace", BodyParameter = "appChanges", Public = false, ID = "3d02afa0-85d5-40bc-a25e-a39c416f46a1")]
        EngineAppBundle Replace(EngineAppChange appChanges, Guid id);
    }

    /// <summary>
    /// Interface for all app selection job resources.
    /// </summary>
    public interface IAppSelectionResource
    {
        /// <summary>
        /// Upon write, the selected object is deleted. Objects that have a dependency on a the deleted
        /// object are hard deleted if they are Immutable. Master Object Dimensions and Master Object Measures
        /// are hard deleted as well. Sheets are soft deleted.
        /// This endpoint is asynchronous, but invalid requests (e.g. invalid filter syntax) are reported with a
        /// synchronous condensed error and no operation is performed.
        /// Upon failure to read #1-4, a condensed error will also be returned. If a condensed error is returned,
        /// the object is sent to the operations monitoring, app and ID are replaced with values from Engine.
        /// 1. Retrieve all object ids from engine matching the filter in the app.
        /// 2. Retrieve all object ids from repository matching the filter in the app.
        /// 3. For each Master Object Measure and Master Object Dimensions, check engine id is found in repository.
        /// 4. For Immutable objects (e.g. bookmarks, variables)), hard delete all objects found in Repository and Engine.
        /// 5. For all other objects, soft delete all objects found in Repository, but not in Engine. This is to
        /// ensure that in an ongoing reload with an incomplete script, sheets will disappear in GARVORA and those
        /// end user will not see old sheets after an app reload.
        /// 6. Remaining objects are then deleted from the app.
        /// </summary>
        /// <param name="id">App ID.</param>
        /// <param name="filter">Garvovex filter string.</param>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/{id}/app?filter={filter}", Public = true, ID = "f6b9c908-4465-43b8-a50d-0abfae9c8534")]
        void DeleteBySelection(Guid id, string filter = null);
    }

    /// <summary>
    /// Interface for app state resource.
    /// </summary>
    public interface IAppStateResource
    {
        /// <summary>
        /// Get the current state of an App, including session count
        /// </summary>
        /// <param name="id">App Id.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/state", Public = true, ID = "46613797-38bb-428b-a94f-1e36a009097d")]
        AppState GetState(Guid id);
    }

    /// <summary>
    /// Interface the app REST resources.
    /// </summary>
    public interface IAppUploadResource
    {
        /// <summary>
        /// Upload an App from the given path and name on the local machine (32bit client for task scheduler use case)
        /// </summary>
        /// <param name="path">must be included in the body of the request in raw format, local machine path.</param>
        /// <param name="name">New app's name.</param>
        /// <param name="keepData">Keep data in the app or remove it, when uploading.</param>
        /// <param name="appendPrivileges">True, appends missing app privileges. False, does not appends missing privileges. Default false.</param>
        /// <param name="excludeConnections">(Optional) True, will drop connections in the uploaded app. Default false.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/upload?name={name}&keepData={keepData}&privileges={appendPrivileges}&excludeConnections={excludeConnections}", BodyParameter = "path", BodyIsFile = true, AcceptableFileContentTypes = new[] { FileContentType.GARVOVEX_SENSE_APP, FileContentType.GARVOVEX_VIEW_APP }, Public = true, ID = "33f54a4b-a98d-4a00-bb1b-ddfbc3782bcd")]
        App Add(string path, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);

        /// <summary>
        /// Import (upload) an App stored on the server (using a POST request)
        /// with a given name and return its associated object. This is for
        /// use by clients who locate on the server (x64 client for
        /// In Product Experience use case)
        /// </summary>
        /// <param name="filename">Must be included in the body of the request, local machine path.</param>
        /// <param name="name">New app's name.</param>
        /// <param name="keepData">Keep data in the app or remove it, when uploading.</param>
        /// <param name="appendPrivileges">True, appends missing app privileges. False, does not appends missing privileges. Default false.</param>
        /// <param name="excludeConnections">(Optional) True, will drop connections in the uploaded app. Default false.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/import?name={name}&keepData={keepData}&privileges={appendPrivileges}&excludeConnections={excludeConnections}", BodyParameter = "filename", Public = true, ID = "e86917bb-e0c0-4e18-b5ac-91f14017476e")]
        App Import(string filename, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);

        /// <summary>
        /// Return the user specific folder for qvfs to be imported from (required woring file listener/watcher)
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/importFolder", Public = true, ID = "4d5eab14-69fc-4a31-8091-aa0fd8160a1a")]
        string GetUserImportFolder();
    }

    /// <summary>
    /// Interface the app REST resources.
    /// </summary>
    /// <seealso cref="Repository.Core.Resource.IAppUploadResource" />
    public interface IAppUploadResourceAsync : IAppUploadResource
    {
        /// <summary>
        /// Upload an app and return its associated object.
        /// </summary>
        /// <param name="path">Must be included in the body of the request, local machine path.</param>
        /// <param name="name">New app's name.</param>
        /// <param name="keepData">Keep data in the app or remove it, when uploading.</param>
        /// <param name="appendPrivileges">True, appends missing app privileges. False, does not appends missing privileges. Default false.</param>
        /// <param name="excludeConnections">(Optional) True, will drop connections in the uploaded app. Default false.</param>
        /// <returns></returns>
        System.Threading.Tasks.Task<App> AddAsync(string path, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);

        /// <summary>
        /// Asynchronous version of the IAppUploadResource.Import method.
        /// Import (upload) an app and return its associated object.
        /// </summary>
        /// <param name="filename">Must be included in the body of the request, local machine path.</param>
        /// <param name="name">New app's name.</param>
        /// <param name="keepData">Keep data in the app or remove it, when uploading.</param>
        /// <param name="appendPrivileges">True, appends missing app privileges. False, does not appends missing privileges. Default false.</param>
        /// <param name="excludeConnections">(Optional) True, will drop connections in the uploaded app. Default false.</param>
        /// <returns></returns>
        System.Threading.Tasks.Task<App> ImportAsync(string filename, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);
    }

    /// <summary>
    /// Interface for the Capability REST service.
    /// </summary>
    public interface ICapabilityResource
    {
        /// <summary>
        /// Get all capability data
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "", Public = false, ID = "8565d04f-1880-46cb-bffe-9395405c7d48")]
        RepositoryCapabilities GetCapabilities();
    }

    /// <summary>
    /// Provides an interface to interact with the IDataConnection resource of the REST API.
    /// </summary>
    public interface IDataConnectionResource
    {
        /// <summary>
        /// Gets all engine data connections
        /// </summary>
        /// <returns>list of engine data connections</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/all", Public = false, ID = "608af237-31e8-43e5-8d2c-6e27f42fae2d")]
        List<EngineDataConnection> GetAllEngineDataConnections();

        /// <summary>
        /// Gets specified engine data connection by GUID
        /// </summary>
        /// <param name="id">the GUID</param>
        /// <returns>the engine data connection specified by GUID</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{id}/get", Public = false, ID = "4e6d0ac4-e5d1-4c25-8f2d-acfff004c7a5")]
        EngineDataConnection GetEngineDataConnection(Guid id);

        /// <summary>
        /// Creates a new engine data connection
        /// </summary>
        /// <param name="item">properties of item to be created</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/add", BodyParameter = "item", Public = false, ID = "cfc45640-9590-4c51-a045-7160af9b3ed1")]
        EngineDataConnection AddEngineDataConnection(EngineDataConnection item);

        /// <summary>
        /// Updates an engine data connection
        /// </summary>
        /// <param name="id">GUID of engine data connection to be updated</param>
        /// <param name="item">properties of the item to be updated</param>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/{id}/update", BodyParameter = "item", Public = false, ID = "6ee4f00a-0050-4d56-b64b-41224b3a12fb")]
        EngineDataConnection UpdateEngineDataConnection(EngineDataConnection item, Guid id);

        /// <summary>
        /// Returns true if the EngineDataConnection may be updated. Used internally by the Engine.
        /// </summary>
        /// <param name="item">properties of the item to be updated</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/allowtransientupdate", BodyParameter = "item", Public = false, ID = "74f4e9e9-7bd1-4e3f-941c-45cf2c2cd7c9")]
        bool EngineAllowUpdate(EngineDataConnection item);

        /// <summary>
        /// Returns true if the EngineDataConnection may be created. Used internally by the Engine.
        /// </summary>
        /// <param name="item">properties of the item to be updated</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/allowtransientcreate", BodyParameter = "item", Public = false, ID = "c3670df0-9db7-4581-bc2b-78b9661660b0")]
        bool EngineAllowCreate(EngineDataConnection item);
    }

#if false // ISamlMetadataGenerator is built from its own file in Resource/Support, next to its implementation
    /// <summary>
    /// Interface for the SamlMetadataGenerator
    /// </summary>
    /// <seealso cref="ISamlMetadataGenerator"/>
    public interface ISamlMetadataGenerator
    {
        /// <summary>
        /// Generates Saml Metadata File.
        /// </summary>
        /// <param name="vp">Virtual Proxy.</param>
        /// <param name="proxyServiceSettings">The proxy service settings.</param>
        /// <param name="proxyServiceCertificate">The proxy service certificate.</param>
        /// <param name="userContext">User context.</param>
        /// <returns>Returns file name.</returns>
        Guid GenerateSamlMetadataFile(VirtualProxyConfig vp, ProxyServiceSettings proxyServiceSettings, ProxyServiceCertificate proxyServiceCertificate, IUserContext userContext);

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <param name="exportTicketId">The export ticket identifier.</param>
        /// <param name="userContext">The user context.</param>
        /// <returns>A string</returns>
        string GetFilePath(Guid exportTicketId, IUserContext userContext);
    }
#endif

    /// <summary>
    /// Stream sync resource.
    /// </summary>
    public interface IStreamSyncResource
    {
        /// <summary>
        /// Call to sync given streams to cloud. StreamRepository is selected in configuration.
        /// </summary>
        /// <param name="streamIds">Ids of streams to be synced to cloud.</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "", BodyParameter = "streamIds", Public = false, ID = "85e278f3-88f5-476f-9a12-0b6b8aa9d596")]
        void SyncStreamsToCloud(Guid[] streamIds);
    }

    /// <summary>
    /// Interface for the Synchronization resource.
    /// </summary>
    public interface ISynchronizationResource
    {
        /// <summary>
        /// Calls CreateSnapshot on the SynchronizationRepository.
        /// </summary>
        /// <returns>Returns true if the Snapshot is created. Returns False if the Synchronization could not be performed.</returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/snapshot", Public = true, ID = "0a68746d-2ad5-46d8-98e4-91a85d7852e0")]
        bool CreateSnapshot();

        /// <summary>
        /// Calls RestoreSnapShot on the SynchronizationRepository.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/snapshot/restore", Public = false, ID = "bf85a6e2-f826-4903-bbab-96d6b7910e76")]
        void RestoreSnapShot();
    }

    /// <summary>
    /// Interface for the Test resource.
    /// </summary>
    public interface ITestResource
    {
        /// <summary>
        /// Add a new event listener.
        /// </summary>
        /// <param name="settings">The notification settings</param>
        /// <returns>Guid</returns>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/notification", BodyParameter = "settings", Public = false, ID = "0d7c1418-4321-46f2-885f-e350257442d3")]
        Guid AddEventListener(TestNotificationSettings settings);

        /// <summary>
        /// Remove a preciously set event listener.
        /// </summary>
        /// <param name="handle">The listener handle to remove</param>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/notification?handle={handle}", Public = false, ID = "1139fbc6-8677-4954-852f-2e55cb6afbf4")]
        void RemoveEventListener(Guid handle);

        /// <summary>
        /// Get available log facilities to be activated/deactivated
        /// </summary>
        /// <returns>The facilities to be activated/deactivated </returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/log/facility", Public = false, ID = "49ac149a-ed26-49dc-8e53-66ad1c238004")]
        List<String> GetLogFacilities();

        /// <summary>
        /// Gets the activation status of a log facility
        /// </summary>
        /// <param name="facility">The facility to check the status for</param>
        /// <returns>True if the facility is activated, false otherwise</returns>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate ="/log?facility={facility}", Public = false, ID = "73b17a50-4d98-4990-96b7-26adf09fe052")]
        bool LogIsActive(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Activates a given log facility
        /// </summary>
        /// <param name="facility">The facility to activate</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/log/activate?facility={facility}", Public = false, ID = "30c6f46c-03ba-485e-8e8b-e9b1346a6629")]
        void ActivateLog(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Deactivates a given log facility
        /// </summary>
        /// <param name="facility">The facility to deactivate</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/log/deactivate?facility={facility}", Public = false, ID = "74fec521-4515-4c21-bfcb-cfad60bd31a2")]
        void DeactivateLog(RepositoryTestModeLogFacility facility);

        /// <summary>
        /// Endpoint exposed publicly so that the client tests can enable traffic logging on the fly.
        /// This is because the client enables traffic logging as soon as a client object is instantiated.
        /// This endpoint can deactivate traffic logging.
        /// </summary>
        /// <param name="enable"> boolean that indicates whether to enable or disable traffic logging. </param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/log/traffic?enable={enable}", Public = false, ID = "a2a8fc42-5fc2-4204-b005-395f5138d872")]
        void EnableTrafficLog(bool enable);

        /// <summary>
        /// Reloads entity cache.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/entitycache/reload", Public = false, ID = "2ffc8163-f25b-4dbf-8a05-d0f30f9d8792")]
        void ReloadEntityCache();

        /// <summary>
        /// Start the HardDeleteOldRecords process with given parameters
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        /// <param name="databaseCleaningThreshold">Threshhold, in years, after which soft-deleted entities will be removed from the database</param>
        /// <param name="inMemoryCleaningThreshold">Threshhold, in years, after which soft-deleted entities will be removed from RAM</param>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/cleanAgent/start?entityType={entityType}&databaseCleaningThreshold={databaseCleaningThreshold}&inMemoryCleaningThreshold={inMemoryCleaningThreshold}", Public = false, ID = "27d43dcc-71ce-4c4d-b830-5981e68d062e")]
        void HardDeleteOldRecords(string entityType, double databaseCleaningThreshold, double inMemoryCleaningThreshold);

        /// <summary>
        /// Cleans up all orphan entities
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/entity/cleanOrphans", Public = false, ID = "aab88452-d0b2-421d-acb9-fcfc62ccb0eb")]
        void CleanOrphansForAll();
    }
}
