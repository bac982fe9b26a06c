/*
 * Declares the public REST contract for reading AppInternal records under /app/internal: one by
 * Guid, lists in two forms, a filtered count, and a privileges preview for a posted item. Filter
 * and ordering are optional query strings, and the privileges flag defaults to false.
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

    public interface IAppInternal_CrudResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal/{id}?privileges={appendPrivileges}", Public = true, ID = "c5fdd49f-532a-94a1-2951-65cb0f38d295")]
        global::Repository.Domain.Model.AppInternal Get(
            System.Guid id, 
            bool appendPrivileges = false);
        /// <summary>
        /// Same path as GetDefault in IAppInternal_DefaultResource; the two differ only in their
        /// query keys.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e1402c59-0965-8ebe-68ef-1715f810dc4d")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppInternal> GetAllAsCondensed(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Matches GetAllAsCondensed in signature; only the /full segment tells the routes apart.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "86b562e5-63b7-4a3e-09f6-6ca7dfdde5c6")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppInternal> GetAll(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/internal/count?filter={filter}", Public = true, ID = "69e6dead-5e85-f4cc-1b80-a8ec5fc04ff3")]
        int GetCount(
            string filter = null);
        /// <summary>
        /// The AppInternal is posted as the body. The long privilegesFilter defaults to 4294967295,
        /// that is 2^32 − 1, the largest unsigned 32-bit value.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/internal/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "68bbfd26-8950-aba0-49f5-c59b734a6b3b")]
        System.Collections.Generic.List<string> PreviewPrivileges(
            global::Repository.Domain.Model.AppInternal item, 
            long privilegesFilter = 4294967295L);
    }
}
