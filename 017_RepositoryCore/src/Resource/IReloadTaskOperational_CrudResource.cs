/*
 * Declares the REST routes for ReloadTaskOperational records: read, list, count, create, privilege
 * preview, update and delete. RESTMethodAttribute binds each method to an HTTP verb and a route
 * template, and each brace placeholder matches a parameter name. There are two list routes with
 * the same filter, orderby and privileges query values: GetAllAsCondensed on the bare path and
 * GetAll on /full. Entity parameters never appear in a template; the attribute's extra string
 * argument names them instead.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IReloadTaskOperational_CrudResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtaskoperational/{id}?privileges={appendPrivileges}", Public = true, ID = "e65daaef-7628-f1d8-b517-74638a6c2395")]
        ReloadTaskOperational Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// This uses the same GET path as GetDefault in the default-resource interface; the two
        /// differ only in their query keys (filter/orderby/privileges versus listentries).
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "3e679458-4175-86a4-abfa-eef012a4c124")]
        List<ReloadTaskOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ad3feee2-f804-1c35-f25b-bee436163f71")]
        List<ReloadTaskOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Count takes only a filter, with no orderby or privileges, so the same filter string used
        /// for a list can be reused here.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtaskoperational/count?filter={filter}", Public = true, ID = "4593cea1-402a-2eb8-f0cd-0c9e43ecfa56")]
        int GetCount(string filter = null);

        /// <summary>
        /// item is absent from the route template, and the "item" argument marks it as the value
        /// the caller sends; appendPrivileges comes from the query.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtaskoperational?privileges={appendPrivileges}", "item", Public = true, ID = "b27304ad-6a19-0836-bf94-473f642a10f1")]
        ReloadTaskOperational Add(ReloadTaskOperational item, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtaskoperational/many?privileges={appendPrivileges}", "items", Public = true, ID = "565db52d-851a-c6f4-e390-2bc994736270")]
        List<ReloadTaskOperational> AddMany(List<ReloadTaskOperational> items, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtaskoperational/previewcreateprivilege", "item", Public = true, ID = "7e04881e-6406-47ef-3fec-b4f2503d058e")]
        bool PreviewCreatePrivilege(ReloadTaskOperational item);

        /// <summary>
        /// The default uint.MaxValue is 4294967295, with all 32 low bits set; a long holds it
        /// without overflow, and callers may pass a narrower mask.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtaskoperational/previewprivileges?privilegesFilter={privilegesFilter}", "item", Public = true, ID = "3d404015-4fb4-cf20-ed8a-b1e3faaa741c")]
        List<string> PreviewPrivileges(ReloadTaskOperational item, long privilegesFilter = uint.MaxValue);

        /// <summary>
        /// The sent item comes first and the route id second; CanPartialUpdate is set on this PUT
        /// alone in this interface.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.PUT, "/reloadtaskoperational/{id}?privileges={appendPrivileges}", "item", CanPartialUpdate = true, Public = true, ID = "34fc949f-eab0-1198-37d2-13dbe57f92d5")]
        ReloadTaskOperational Update(ReloadTaskOperational item, Guid id, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.DELETE, "/reloadtaskoperational/{id}", Public = true, ID = "c8915c72-d396-7e3c-23f7-0a8d376e4cff")]
        void Delete(Guid id);

    }
}
