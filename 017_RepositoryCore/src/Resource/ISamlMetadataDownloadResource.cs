/*
 * Declares a Public GET route whose two path segments, a Guid and a file name, select a download
 * that is returned as a file response.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
    public interface ISamlMetadataDownloadResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/{exportTicketId}/{localFilename}", ResponseIsFile = true, Public = true, ID = "fe5e43d7-186d-47ec-81fb-2bfd026e64d4")]
        FileDownloadInfo DownloadFile(Guid exportTicketId, String localFilename);
    }
}
