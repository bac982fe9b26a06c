/*
 * Declares the public REST contract for reading AppDataSegment records under /app/datasegment: one
 * by Guid, lists in two forms, a filtered count, and a privileges preview for a posted item.
 * Filter and ordering are optional query strings, and the privileges flag defaults to false.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using System;
    using System.Collections.Generic;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppDataSegment_CrudResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment/{id}?privileges={appendPrivileges}", Public = true, ID = "5cabadbd-42ac-42e4-1498-8ccf8b5c3284")]
        global::Repository.Domain.Model.AppDataSegment Get(
            System.Guid id, 
            bool appendPrivileges = false);
        /// <summary>
        /// Shares the path /app/datasegment with GetDefault in IAppDataSegment_DefaultResource;
        /// only the query keys differ.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "bc971d14-e2b4-f8d0-2ec0-fb48404f6498")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppDataSegment> GetAllAsCondensed(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Identical signature to GetAllAsCondensed; the /full segment alone separates the two
        /// routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "b20935bf-21ca-f1e2-72af-b53ea6362c94")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppDataSegment> GetAll(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/datasegment/count?filter={filter}", Public = true, ID = "fe276e53-89a3-17e2-4c33-fc986804b21d")]
        int GetCount(
            string filter = null);
        /// <summary>
        /// The AppDataSegment is posted as the body. privilegesFilter defaults to 4294967295, which
        /// is 2^32 − 1, the largest unsigned 32-bit value, held in a long.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/datasegment/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "e7a77c5a-72ee-234f-19e6-2f731fa87f20")]
        System.Collections.Generic.List<string> PreviewPrivileges(
            global::Repository.Domain.Model.AppDataSegment item, 
            long privilegesFilter = 4294967295L);
    }
}
