/*
 * Declares endpoints that upload a file into, or delete content from, the library named by the
 * {libname} path segment, with externalpath locating the item.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface IContentLibraryResource
    {
        /// <summary>
        /// The body is a file of any content type, bound to path; overwrite defaults to false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{libname}/uploadfile?externalpath={externalpath}&overwrite={overwrite}", BodyParameter = "path", BodyIsFile = true, AcceptableFileContentTypes = new FileContentType[] { FileContentType.AnyFile }, Public = true, ID = "ad8089f8-9810-41db-be38-d25e395fe3cd")]
        string UploadFile(string path, string libname, string externalpath, bool overwrite = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/{libname}/deletecontent?externalpath={externalpath}", Public = true, ID = "e409fd7c-b4d0-4bda-b7fa-4603d7f16747")]
        void DeleteContent(string libname, string externalpath);
    }
}
