/*
 * Declares the REST contract for VirtualProxyConfig: CRUD and privilege-preview routes under
 * /virtualproxyconfig, plus a route for a default object. It has no selection or table routes and
 * no SelectionType alias. As in the other resource files, RESTMethod attributes carry the route,
 * verb and ID, BodyParameter marks the parameter read from the body, and RootType names the model.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using RootType = Repository.Domain.Model.VirtualProxyConfig;
namespace Repository.Core.Resource {
    public interface IVirtualProxyConfig_CrudResource {
        /// <summary>
        /// appendPrivileges defaults to false and is bound to the privileges query key.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig/{id}?privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "d41a0910-44a0-a666-b65e-5ddbf8dc0ac6", Public = true)]
        RootType Get(System.Guid id, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/virtualproxyconfig?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "f7ba4f7e-37bd-f2d1-853f-1155225bb8cc", Public = true)]
        System.Collections.Generic.List<RootType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/virtualproxyconfig/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, ID = "5f2a2954-51d0-ac07-d4d7-41829951a568", Public = true)]
        System.Collections.Generic.List<RootType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/virtualproxyconfig/count?filter={filter}", Method = HTTPMethod.GET, ID = "5ca78f28-54e2-9596-6a4d-23bc63279680", Public = true)]
        int GetCount(string filter = null);
        /// <summary>
        /// Add returns a RootType rather than void, so the caller gets an object back from the
        /// POST.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "742b59ad-12b7-5603-7e04-611efb26a5a1", Public = true, BodyParameter = "item")]
        RootType Add(RootType item, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/virtualproxyconfig/many?privileges={appendPrivileges}", Method = HTTPMethod.POST, ID = "e2179d40-acb1-8ad9-f5a5-dbbf4382a4db", Public = true, BodyParameter = "items")]
        System.Collections.Generic.List<RootType> AddMany(System.Collections.Generic.List<RootType> items, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/virtualproxyconfig/previewcreateprivilege", Method = HTTPMethod.POST, ID = "080cf704-bfb6-fbe6-1234-c11f745bd5be", Public = true, BodyParameter = "item")]
        bool PreviewCreatePrivilege(RootType item);
        /// <summary>
        /// The default of 4294967295L needs a long because it exceeds the int maximum of
        /// 2147483647.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig/previewprivileges?privilegesFilter={privilegesFilter}", Method = HTTPMethod.POST, ID = "61ac09d2-a40b-8082-9fec-4c40a20900ac", Public = true, BodyParameter = "item")]
        System.Collections.Generic.List<System.String> PreviewPrivileges(RootType item, long privilegesFilter = 4294967295L);
        /// <summary>
        /// CanPartialUpdate is true here, and the id comes from the path while the item comes from
        /// the body.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig/{id}?privileges={appendPrivileges}", Method = HTTPMethod.PUT, ID = "f0190c0b-6c3f-4a52-0be2-f4ca7ba47d34", Public = true, BodyParameter = "item", CanPartialUpdate = true)]
        RootType Update(RootType item, System.Guid id, bool appendPrivileges = false);
        /// <summary>
        /// Delete takes only the id and returns void, with no filter or privileges key.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig/{id}", Method = HTTPMethod.DELETE, ID = "eddb1528-398b-2c5c-e860-04f896c6712b", Public = true)]
        void Delete(System.Guid id);
    }
    public interface IVirtualProxyConfig_DefaultResource {
        /// <summary>
        /// This is a GET on /virtualproxyconfig with listentries, the same path and verb as
        /// GetAllAsCondensed, and listEntries defaults to true.
        /// </summary>
        [RESTMethod(URITemplate = "/virtualproxyconfig?listentries={listEntries}", Method = HTTPMethod.GET, ID = "abb8a418-33be-a0b7-63f3-4a8a5d4d9a7c", Public = true)]
        RootType GetDefault(bool listEntries = true);
    }
}
