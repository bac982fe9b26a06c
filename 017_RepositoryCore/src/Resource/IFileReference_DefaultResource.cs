using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Contract for a blank file reference template. GetDefault shares the "/filereference" path
    /// with the condensed list in the CRUD contract and is told apart only by the listentries query
    /// parameter, which defaults to true.
    /// </summary>
    public interface IFileReference_DefaultResource
    {

        /// <summary>
        /// Get default FileReference.
        /// This function returns a default FileReference with all columns.
        /// <param name="listEntries">Fill precreated list entries if used by this resource.</param>
        /// <returns>FileReference</returns>
        /// </summary>
        [RESTMethod(ID = "7e310a4a-bfce-7b6c-3c41-d69101092f82", Method = HTTPMethod.GET, URITemplate = "/filereference?listentries={listEntries}", Public = true)]
        FileReference GetDefault(bool listEntries = true);
    }
}
