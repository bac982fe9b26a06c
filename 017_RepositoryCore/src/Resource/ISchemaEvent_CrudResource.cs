/*
 * Declares the REST contract for SchemaEvent entities under /schemaevent, in the same shape as the
 * SchemaEventOperational one: Public reads, counts, adds, privilege previews, update and delete.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISchemaEvent_CrudResource
    {
        /// <summary>
        /// appendPrivileges is a query flag, and a direct caller that omits it gets false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaevent/{id}?privileges={appendPrivileges}", Public = true, ID = "1cbee999-e16d-bada-d7cb-6e71525f6664")]
        SchemaEvent Get(Guid id, bool appendPrivileges = false);
        /// <summary>
        /// The condensed list and its /full counterpart take the same filter, orderby and
        /// privileges query parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaevent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "74cb2feb-7223-918d-76ab-1a23cd702a0a")]
        List<SchemaEvent> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaevent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "572b286a-5f15-b6e3-1508-24a53dc932d0")]
        List<SchemaEvent> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// Only filter is accepted here, so no ordering or privileges options apply.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaevent/count?filter={filter}", Public = true, ID = "fb29980b-dabd-0e48-f3de-8880743803cb")]
        int GetCount(string filter = null);
        /// <summary>
        /// Single add with the entity in the body bound to item and appendPrivileges in the query.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaevent?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "f700d377-eece-ee82-d062-7211cee87584")]
        SchemaEvent Add(SchemaEvent item, bool appendPrivileges = false);
        /// <summary>
        /// The batch add binds its body to items and returns a list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaevent/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "982f72d8-1de8-361b-284c-4d1d3db0e64c")]
        List<SchemaEvent> AddMany(List<SchemaEvent> items, bool appendPrivileges = false);
        /// <summary>
        /// Returns a bool for the posted entity and takes no query parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaevent/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "0058dfba-89ba-3c3c-523a-2c3edd473cd5")]
        bool PreviewCreatePrivilege(SchemaEvent item);
        /// <summary>
        /// privilegesFilter is a long that defaults to uint.MaxValue, 4294967295, so its high 32
        /// bits are clear.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaevent/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "84f25dec-6c9c-7372-74c6-c026d10853dd")]
        List<string> PreviewPrivileges(SchemaEvent item, long privilegesFilter = uint.MaxValue);
        /// <summary>
        /// The path supplies the id and the body supplies the entity; the route is flagged
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/schemaevent/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "01c9911a-857a-8608-bd66-0bb431731402")]
        SchemaEvent Update(SchemaEvent item, Guid id, bool appendPrivileges = false);
        /// <summary>
        /// A DELETE by path id only, returning nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/schemaevent/{id}", Public = true, ID = "f3f1af65-fa95-ffd7-c067-ab3301cc0350")]
        void Delete(Guid id);
    }
}
