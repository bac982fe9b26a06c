using Repository;
using Repository.Core;
using Repository.Core.Resource;
using Repository.Domain;
using Repository.Domain.Model;
using Autofac;
using Newtonsoft.Json;
using Garvovex.RulesEngine;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.Caching;
using System.Security;
using System.Security.AccessControl;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Timers;

namespace Repository.Core.Resource
{
    /// <summary>
    /// IExtensionResource REST resource
    /// </summary>
    public interface IExtensionResource
    {
        /// <summary>
        ///  Gets the schemas for the Setextension function
        /// </summary>
        /// <returns>The schemas</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.GET, URITemplate = "/schema", Public = true, ID = "25bc10b7-dab6-4658-bf3e-92ce6f99391a")]
        Dictionary<string, object> GetSchemas();

        /// <summary>
        /// Add extension
        /// </summary>
        /// <param name="tmpFile">Path to the .zip file.</param>
        /// <param name="password">Passowrd for the trase certificate if the zip is signed.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>List of added or updated extensions added or updated</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/upload?pwd={password}&privileges={appendPrivileges}", BodyParameter = "tmpFile", BodyIsFile = true, AcceptableFileContentTypes = new global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType[] { global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType.ZIP }, Public = true, ID = "f39109fe-211b-430b-89bc-dae377247fb0")]
        List<global::Repository.Domain.Model.Extension> Add(string tmpFile, string password = null, bool appendPrivileges = false);

        /// <summary>
        /// Upload extension
        /// </summary>
        /// <param name="tmpFile">Path to the .zip file.</param>
        /// <param name="extension">Name of the extension.</param>
        /// <param name="appendPrivileges">Flag for appending privileges.</param>
        /// <returns>The uploaded extension</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/name/{extension}?privileges={appendPrivileges}", BodyParameter = "tmpFile", BodyIsFile = true, AcceptableFileContentTypes = new global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType[] { global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType.ZIP }, Public = true, ID = "c8bb40c2-4b43-481f-b0d5-b725438e686a")]
        global::Repository.Domain.Model.Extension Create(string tmpFile, string extension, bool appendPrivileges = false);

        /// <summary>
        /// Delete extension
        /// </summary>
        /// <param name="extension">Name of the extension.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/name/{extension}", Public = true, ID = "d817e754-b5de-48e9-ada7-fe602c1b9b85")]
        void Delete(string extension);

        /// <summary>
        /// Upload file
        /// </summary>
        /// <param name="tmpFile">Path to the file.</param>
        /// <param name="extension">Name of the extension.</param>
        /// <param name="externalpath">Path to the extension directory.</param>
        /// <param name="overwrite">Overwrite a file if already exists.</param>
        /// <returns>virtual path to uploaded file</returns>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.POST, URITemplate = "/{extension}/uploadfile?externalpath={externalpath}&overwrite={overwrite}", BodyParameter = "tmpFile", BodyIsFile = true, AcceptableFileContentTypes = new global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType[] { global::Garvovex.Sense.Common.Communication.REST.Server.FileContentType.ZIP }, Public = true, ID = "c408e2a8-53c9-49bc-9347-92dec5559dbe")]
        string UploadFile(string tmpFile, string extension, string externalpath, bool overwrite = false);

        /// <summary>
        /// Delete extension content
        /// </summary>
        /// <param name="extension">Name of the extension.</param>
        /// <param name="externalpath">Path to the extension directory.</param>
        [global::Garvovex.Sense.Common.Communication.REST.Server.RESTMethod(Method = global::Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.DELETE, URITemplate = "/{extension}/deletecontent?externalpath={externalpath}", Public = true, ID = "b65b6151-fbd1-44cf-9602-3c918f13c3af")]
        void DeleteContent(string extension, string externalpath);
    }
}
