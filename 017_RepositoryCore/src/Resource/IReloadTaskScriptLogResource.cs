/*
 * Declares two GET routes under a reload task id. Each returns only a Guid: one is keyed by a
 * fileReferenceId query value and the other by an executionResultId. Neither route returns file
 * content itself.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using System;

namespace Repository.Core.Resource
{
    public interface IReloadTaskScriptLogResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/{reloadTaskId}/scriptlog?fileReferenceId={fileReferenceId}", Public = true, ID = "b6eeacdc-2652-4e7d-9b6b-f3f948a3cf81")]
        Guid CopyFile(Guid reloadTaskId, Guid fileReferenceId);

        [RESTMethodAttribute(HTTPMethod.GET, "/{reloadTaskId}/scriptlogfile?executionResultId={executionResultId}", Public = true, ID = "be09999c-ea93-4329-ab0a-d76a9c710e62")]
        Guid GetScriptLogDownloadId(Guid reloadTaskId, Guid executionResultId);
    }
}
