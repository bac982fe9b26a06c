/*
 * Binds DownloadFile to a two-segment GET route (a Guid ticket id, then a file name) and marks it
 * with ResponseIsFile.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
    public interface IReloadTaskScriptLogDownloadResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/{downloadTicketId}/{localFilename}", ResponseIsFile = true, Public = true, ID = "dd699281-3eab-4f78-86b8-b9cb7a438e47")]
        FileDownloadInfo DownloadFile(Guid downloadTicketId, string localFilename);
    }
}
