using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Contract for a blank file extension template. GetDefault uses GET on "/fileextension", the
	/// same path as the condensed list in the CRUD contract; only the listentries query parameter
	/// tells the two routes apart, and it defaults to true.
	/// </summary>
	public interface IFileExtension_DefaultResource
    {

        /// <summary>
        /// Get default FileExtension.
        /// This function returns a default FileExtension with all columns.
        /// <param name="listEntries">Fill precreated list entries if used by this resource.</param>
        /// <returns>FileExtension</returns>
        /// </summary>
        [RESTMethod(ID = "6ff0d0be-2bde-1552-f2b4-6801553ae381", Method = HTTPMethod.GET, URITemplate = "/fileextension?listentries={listEntries}", Public = true)]
        FileExtension GetDefault(bool listEntries = true);
    }
}
