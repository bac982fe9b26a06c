/*
 * Declares the AppStatus routes under /appstatus: fetch by id, condensed and full lists, a count
 * and a privilege preview, all Public. It has no update or delete route.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;

    public interface IAppStatus_CrudResource
    {
        [RESTMethod(URITemplate = "/appstatus/{id}?privileges={appendPrivileges}", ID = "c2486dbf-47aa-0458-42d2-f6bf30db85b5", Method = HTTPMethod.GET, Public = true)]
        AppStatus Get(Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/appstatus?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "3ed5ff61-9df9-11ed-7ef9-fd17d0f183c0", Method = HTTPMethod.GET, Public = true)]
        List<AppStatus> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// The full list differs from the condensed one only by the /full segment.
        /// </summary>
        [RESTMethod(URITemplate = "/appstatus/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "305d034e-146a-b762-05c9-806f6b4f8d45", Method = HTTPMethod.GET, Public = true)]
        List<AppStatus> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/appstatus/count?filter={filter}", ID = "f1f50d63-bc9d-90bc-ffd5-bdce652218ba", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        /// <summary>
        /// The default filter 4294967295 is 2^32−1, all 32 low bits set.
        /// </summary>
        [RESTMethod(URITemplate = "/appstatus/previewprivileges?privilegesFilter={privilegesFilter}", ID = "d63a9da1-37d8-96d5-0f4c-a9a03a00bcfb", BodyParameter = "item", Method = HTTPMethod.POST, Public = true)]
        List<string> PreviewPrivileges(AppStatus item, long privilegesFilter = 4294967295L);
    }
}
