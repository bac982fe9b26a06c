/*
 * Declares the REST routes for app objects under /app/object: fetch by id, condensed and full
 * lists, a count, a privilege preview, update and delete. Each method's RESTMethod attribute gives
 * its URI template, HTTP verb, a fixed endpoint ID and a Public flag, and every route here is
 * Public. Placeholders in braces name the method parameter each one fills. The interface holds no
 * state; an implementation supplies the behaviour.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;

    public interface IAppObject_CrudResource
    {
        /// <summary>
        /// Get and Update use this same template, so the GET and PUT verbs are what tell them
        /// apart.
        /// </summary>
        [RESTMethod(URITemplate = "/app/object/{id}?privileges={appendPrivileges}", ID = "54e2b0d5-8751-3e68-f795-e419e9311496", Method = HTTPMethod.GET, Public = true)]
        AppObject Get(Guid id, bool appendPrivileges = false);
        /// <summary>
        /// The condensed and full lists differ only by the /full segment in the path and take the
        /// same filter, orderby and privileges query values.
        /// </summary>
        [RESTMethod(URITemplate = "/app/object?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "f72adac5-1923-afab-c48f-48ef76fdb4f3", Method = HTTPMethod.GET, Public = true)]
        List<AppObject> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/app/object/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "44155839-19f6-2aaa-fb01-f5dbe165838f", Method = HTTPMethod.GET, Public = true)]
        List<AppObject> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/app/object/count?filter={filter}", ID = "57ebb52a-e3a5-2587-bc40-d1fba5cad393", Method = HTTPMethod.GET, Public = true)]
        int GetCount(string filter = null);
        /// <summary>
        /// The item to preview arrives as the POST body. The default filter 4294967295 is 2^32−1,
        /// the value with all 32 low bits set.
        /// </summary>
        [RESTMethod(URITemplate = "/app/object/previewprivileges?privilegesFilter={privilegesFilter}", ID = "28faae0e-2e1a-16d3-2707-873a0bb2ee58", BodyParameter = "item", Method = HTTPMethod.POST, Public = true)]
        List<string> PreviewPrivileges(AppObject item, long privilegesFilter = 4294967295L);
        /// <summary>
        /// This is the only route in the interface with CanPartialUpdate set. The body binds to
        /// item, and id comes from the path.
        /// </summary>
        [RESTMethod(URITemplate = "/app/object/{id}?privileges={appendPrivileges}", ID = "7acd46d1-e4c3-1f25-64e7-f0ce529b8324", BodyParameter = "item", Method = HTTPMethod.PUT, Public = true, CanPartialUpdate = true)]
        AppObject Update(AppObject item, Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/app/object/{id}", ID = "f0ab9048-affe-f87b-73e2-27b7e3104ec7", Method = HTTPMethod.DELETE, Public = true)]
        void Delete(Guid id);
    }
}
