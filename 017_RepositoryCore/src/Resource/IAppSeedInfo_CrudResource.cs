/*
 * Declares the AppSeedInfo routes under /appseedinfo: fetch by id, condensed and full lists, a
 * count and a privilege preview. Unlike the app object CRUD interface, it has no update or delete
 * route.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;

    public interface IAppSeedInfo_CrudResource
    {
        [RESTMethod(URITemplate = "/appseedinfo/{id}?privileges={appendPrivileges}", ID = "891dfb77-4989-4474-1b93-dd22b27b24af", Method = HTTPMethod.GET, Public = true)]
        AppSeedInfo Get(Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/appseedinfo?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "3eb2f59b-1743-7e6f-281b-3d5d8c30c85c", Method = HTTPMethod.GET, Public = true)]
        List<AppSeedInfo> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// The full list differs from the condensed one only by the /full segment.
        /// </summary>
        [RESTMethod(URITemplate = "/appseedinfo/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "67c08361-79f4-9f1f-8a94-e5bb0903bb6a", Method = HTTPMethod.GET, Public = true)]
        List<AppSeedInfo> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/appseedinfo/count?filter={filter}", ID = "1b317f25-41c9-c161-143d-06031c753d12", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        /// <summary>
        /// The default filter 4294967295 is 2^32−1, every one of the low 32 bits set.
        /// </summary>
        [RESTMethod(URITemplate = "/appseedinfo/previewprivileges?privilegesFilter={privilegesFilter}", ID = "86847c60-31fd-0995-799d-417d25904480", BodyParameter = "item", Method = HTTPMethod.POST, Public = true)]
        List<string> PreviewPrivileges(AppSeedInfo item, long privilegesFilter = 4294967295L);
    }
}
