/*
 * Declares the REST routes for ReloadTask records, following the same route scheme as the
 * ReloadTaskOperational CRUD interface. GetAllAsCondensed is served on the bare path and GetAll on
 * /full, with identical filter, orderby and privileges query values. POST and PUT methods take
 * their entity from outside the route template, under the name given by the attribute's extra
 * string argument.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IReloadTask_CrudResource
    {
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtask/{id}?privileges={appendPrivileges}", Public = true, ID = "47bbef2e-b735-2415-81cc-515034fab88a")]
        ReloadTask Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// This shares its GET path with GetDefault in the default-resource interface; only the
        /// query keys tell the two apart.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "b0651fae-bf9b-e56f-4ca7-4c88568c8d5f")]
        List<ReloadTask> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "4b678992-5321-0f89-fa31-371bf9df16ee")]
        List<ReloadTask> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/reloadtask/count?filter={filter}", Public = true, ID = "b81b2a36-3b24-578e-e55a-5e46032b6ae4")]
        int GetCount(string filter = null);

        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtask?privileges={appendPrivileges}", "item", Public = true, ID = "4b438714-ec1f-8698-8c08-3f23b49e51bb")]
        ReloadTask Add(ReloadTask item, bool appendPrivileges = false);

        /// <summary>
        /// The sent value here is named "items", a list, and the route adds /many; the reply is
        /// also a list.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtask/many?privileges={appendPrivileges}", "items", Public = true, ID = "dc999652-18f1-9921-5bd9-da6d4328875d")]
        List<ReloadTask> AddMany(List<ReloadTask> items, bool appendPrivileges = false);

        /// <summary>
        /// This route takes no privileges query and returns a bool instead of the entity.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtask/previewcreateprivilege", "item", Public = true, ID = "d8692a81-5c8b-5cd8-8b12-ec3ff899e7f4")]
        bool PreviewCreatePrivilege(ReloadTask item);

        /// <summary>
        /// The default filter of 4294967295 (uint.MaxValue) sets all 32 low bits and fits in the
        /// long.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtask/previewprivileges?privilegesFilter={privilegesFilter}", "item", Public = true, ID = "0879a3c0-018a-5f3e-87fb-7214772c7bf2")]
        List<string> PreviewPrivileges(ReloadTask item, long privilegesFilter = uint.MaxValue);

        /// <summary>
        /// CanPartialUpdate appears only on this PUT; the id comes from the path and the item from
        /// the sent value.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.PUT, "/reloadtask/{id}?privileges={appendPrivileges}", "item", CanPartialUpdate = true, Public = true, ID = "4dba906c-c71f-5a5a-f451-c471896ac3ea")]
        ReloadTask Update(ReloadTask item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// DELETE takes only the id, with no privileges query, unlike Get and Update here.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.DELETE, "/reloadtask/{id}", Public = true, ID = "28c8a0eb-e8f9-55fb-094c-f7c52ca7ef0f")]
        void Delete(Guid id);

    }
}
