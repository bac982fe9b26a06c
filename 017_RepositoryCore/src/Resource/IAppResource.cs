/*
 * Declares the app-level REST routes: fetching and listing apps, adding, copying, publishing,
 * reloading, replacing and deleting them, previewing privileges, uploading or importing app files,
 * exporting, and reading status and state. Unlike the other resource interfaces here, its
 * templates start directly at {id}, at an action segment or at a query string, with no type
 * segment of their own. Add, AvailabilityStatus and DefaultMonitoringApps are marked Public =
 * false, and every other route is Public = true. Export and AbortExport share one path keyed by
 * the app id and a Guid token.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;
    using global::Repository.Domain;

    public interface IAppResource
    {
        [RESTMethod(URITemplate = "/{id}?privileges={appendPrivileges}", ID = "3df26f31-3c9e-7556-77f8-d9ed1d512dec", Method = HTTPMethod.GET, Public = true)]
        App Get(Guid id, bool appendPrivileges = false);
        /// <summary>
        /// The template is only a query string, so the new app is posted in the body to the
        /// interface's base path.
        /// </summary>
        [RESTMethod(URITemplate = "?privileges={appendPrivileges}", ID = "4f9521f9-ef7b-41a4-9199-d91d56c3372f", BodyParameter = "item", Method = HTTPMethod.POST, Public = false)]
        App Add(App item, bool appendPrivileges = false);
        /// <summary>
        /// The copy's name and whether custom properties are included come from the query; no body
        /// is sent.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/copy?name={name}&includeCustomProperties={includeCustomProperties}", ID = "10cc10d7-9dcc-4602-ada0-297b8913477d", Method = HTTPMethod.POST, Public = true)]
        App MakeCopy(Guid id, string name = null, bool includeCustomProperties = false);
        /// <summary>
        /// The stream query value binds to streamId; Publish is a PUT with no body.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/publish?stream={streamId}&name={name}", ID = "beabc736-bfb4-45ce-91dc-f15456c0b5ad", Method = HTTPMethod.PUT, Public = true)]
        App Publish(Guid id, Guid streamId, string name = null);
        [RESTMethod(URITemplate = "/{id}/reload", ID = "98d19a95-f329-4d03-9643-79c817ce144e", Method = HTTPMethod.POST, Public = true)]
        void Reload(Guid id);
        /// <summary>
        /// The query key allPrivileges feeds appendAllPrivileges, not the privileges key the other
        /// routes use. The full and condensed hub lists differ only by the /full segment.
        /// </summary>
        [RESTMethod(URITemplate = "/hublist/full?filter={filter}&orderby={orderBy}&allPrivileges={appendAllPrivileges}", ID = "8e8a861b-2867-4bf0-b89e-cb1c490d98a9", Method = HTTPMethod.GET, Public = true)]
        List<App> HubAppList(string filter = null, string orderBy = null, bool appendAllPrivileges = false);
        [RESTMethod(URITemplate = "/hublist?filter={filter}&orderby={orderBy}&allPrivileges={appendAllPrivileges}", ID = "7c90cf48-36a3-4acb-a6aa-9f38326bfbc7", Method = HTTPMethod.GET, Public = true)]
        List<App> HubAppListCondensed(string filter = null, string orderBy = null, bool appendAllPrivileges = false);
        [RESTMethod(URITemplate = "/{id}/hubinfo?privileges={appendPrivileges}", ID = "52bdd356-9f4a-480d-b6c9-1ebf82d6e4e9", Method = HTTPMethod.GET, Public = true)]
        App HubInfo(Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/{id}", ID = "e4ce1874-9937-44c8-a256-732af931645e", Method = HTTPMethod.DELETE, Public = true)]
        void Delete(Guid id);
        /// <summary>
        /// Returns one bool for the posted app, whereas PreviewPrivileges returns a list of
        /// strings.
        /// </summary>
        [RESTMethod(URITemplate = "/previewcreateprivilege", ID = "62d4c3e3-ca21-47af-ac4f-a44dc7fad1b8", BodyParameter = "item", Method = HTTPMethod.POST, Public = true)]
        bool PreviewCreatePrivilege(App item);
        /// <summary>
        /// The default filter 4294967295 is 2^32−1, all 32 low bits set, the same default as the
        /// other PreviewPrivileges routes.
        /// </summary>
        [RESTMethod(URITemplate = "/previewprivileges?privilegesFilter={privilegesFilter}", ID = "c98eb9ba-b331-7852-9449-5d388eb5b43a", BodyParameter = "item", Method = HTTPMethod.POST, Public = true)]
        List<string> PreviewPrivileges(App item, long privilegesFilter = 4294967295L);
        [RESTMethod(URITemplate = "/{id}/availabilitystatus", ID = "3232ee4e-15ec-4d13-ad25-ee8456f24e6e", Method = HTTPMethod.GET, Public = false)]
        AppAvailabilityStatus AvailabilityStatus(Guid id);
        /// <summary>
        /// The query key app binds to targetAppId, so the app to replace is in the query and the
        /// source app is in the path.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/replace?app={targetAppId}", ID = "a26375e5-5fb5-41e6-9117-ae145181caf0", Method = HTTPMethod.PUT, Public = true)]
        App Replace(Guid id, Guid targetAppId);
        [RESTMethod(URITemplate = "/{id}/replace/target", ID = "0a09ab7a-d4f6-4911-9b7f-dd952f2c2d79", Method = HTTPMethod.PUT, Public = true)]
        App ReplaceTarget(Guid id);
        /// <summary>
        /// The POST body is flagged as a file by BodyIsFile and bound to path. Its content type
        /// must be one of the two entries in AcceptableFileContentTypes, QVF or Undefined.
        /// </summary>
        [RESTMethod(
            URITemplate = "/upload?name={name}&keepData={keepData}&privileges={appendPrivileges}&excludeConnections={excludeConnections}",
            ID = "33f54a4b-a98d-4a00-bb1b-ddfbc3782bcd",
            Method = HTTPMethod.POST,
            BodyParameter = "path",
            BodyIsFile = true,
            AcceptableFileContentTypes = new FileContentType[2]
                                {
                                    FileContentType.QVF,
                                    FileContentType.Undefined
                                }, Public = true)]
        App Upload(string path, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);
        /// <summary>
        /// Unlike Upload, the body binds to fileName, is not flagged as a file and sets no
        /// AcceptableFileContentTypes.
        /// </summary>
        [RESTMethod(URITemplate = "/import?name={name}&keepData={keepData}&privileges={appendPrivileges}&excludeConnections={excludeConnections}", ID = "e86917bb-e0c0-4e18-b5ac-91f14017476e", Method = HTTPMethod.POST, BodyParameter = "fileName", Public = true)]
        App Import(string fileName, string name, bool keepData = true, bool appendPrivileges = false, bool excludeConnections = false);
        /// <summary>
        /// This replace variant takes the target app from the query and, unlike Upload, has no
        /// excludeConnections option.
        /// </summary>
        [RESTMethod(URITemplate = "/upload/replace?targetAppId={targetAppId}&keepData={keepData}&privileges={appendPrivileges}", ID = "e9359c88-bcf5-4a41-8e14-c0df23641743", Method = HTTPMethod.POST, BodyParameter = "path", BodyIsFile = true, AcceptableFileContentTypes = new FileContentType[] { FileContentType.QVF, FileContentType.Undefined }, Public = true)]
        App UploadReplace(string path, Guid targetAppId, bool keepData = true, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/import/replace?targetAppId={targetAppId}&keepData={keepData}&privileges={appendPrivileges}", ID = "278fbada-605c-4eda-9e2e-a20823cfe8e6", Method = HTTPMethod.POST, BodyParameter = "fileName", Public = true)]
        App ImportReplace(string fileName, Guid targetAppId, bool keepData = true, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/importFolder", ID = "4d5eab14-69fc-4a31-8091-aa0fd8160a1a", Method = HTTPMethod.GET, Public = true)]
        string GetUserImportFolder();
        [RESTMethod(URITemplate = "/defaultmonitoringapps", ID = "81ee38e0-2f36-4ab1-a907-546c6a582cc0", Method = HTTPMethod.GET, Public = false)]
        List<App> DefaultMonitoringApps();
        /// <summary>
        /// Returns a Guid, the same type that Export and AbortExport take as the token in their
        /// path.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/export", ID = "ab88a5df-f698-4785-b26c-af0e332e0906", Method = HTTPMethod.GET, Public = true)]
        Guid DeprecatedExport(Guid id);
        /// <summary>
        /// The POST starts an export for the id and token, with skipData false and exportScope
        /// "approved" by default. AbortExport is the DELETE on the same path.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/export/{token}?skipData={skipData}&exportScope={exportScope}", ID = "a3817b61-c17a-4c85-9055-268caf914a2f", Method = HTTPMethod.POST, Public = true)]
        AppExportResponse Export(Guid id, Guid token, bool skipData = false, string exportScope = "approved");
        [RESTMethod(URITemplate = "/{id}/export/{token}", ID = "b46297cf-350a-42b0-bcf3-881fbf94f4ee", Method = HTTPMethod.DELETE, Public = true)]
        AppExportResponse AbortExport(Guid id, Guid token);
        /// <summary>
        /// The route sits under one app id but returns a list of ResourcePrivileges entries.
        /// </summary>
        [RESTMethod(URITemplate = "/{id}/privileges", ID = "4e21466f-9e01-4edc-b4cd-9cfedba8f5f4", Method = HTTPMethod.GET, Public = true)]
        List<ResourcePrivileges> GetAppObjectPrivileges(Guid id);
        [RESTMethod(URITemplate = "/{id}/state", ID = "46613797-38bb-428b-a94f-1e36a009097d", Method = HTTPMethod.GET, Public = true)]
        AppState GetState(Guid id);
    }
}
