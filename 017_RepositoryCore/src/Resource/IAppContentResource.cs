/*
 * Declares the REST contract for uploading a file into an app's content, deleting content by
 * external path, and reading the app's file-extension whitelist, each keyed by the app's Guid.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using System;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppContentResource {
        /// <summary>
        /// The body is read as a file and bound to path, accepted only with the Excel2007 content
        /// type; overwrite defaults to false and the result is a string.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/appcontent/{appId}/uploadfile?externalpath={externalpath}&overwrite={overwrite}", BodyParameter = "path", BodyIsFile = true, AcceptableFileContentTypes = new FileContentType[] {
                FileContentType.Excel2007}, Public = true, ID = "a438a535-89be-493b-ae5f-b47a2b2da86c")]
        string UploadFile(
            string path, 
            System.Guid appId, 
            string externalpath, 
            bool overwrite = false);
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/appcontent/{appId}/deletecontent?externalpath={externalpath}", Public = true, ID = "f5926cd8-4f4b-49fb-967a-d5052f8e5aac")]
        void DeleteContent(
            System.Guid appId, 
            string externalpath);
        /// <summary>
        /// This route uses /app/content/{appId}, while the upload and delete routes use
        /// /appcontent/{appId}.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content/{appId}/fileextensionwhitelist", Public = true, ID = "2e1aa08e-d333-4f1c-a244-93e53415a293")]
        global::Repository.Domain.Model.FileExtensionWhiteList GetWhiteList(
            System.Guid appId);
    }
}
