/*
 * Declares the public REST contract for reading AppContent records: one by Guid, lists in two
 * forms, a count, and a privileges preview for a posted item. Filter and ordering arrive as
 * optional query strings, and the privileges flag defaults to false.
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

    public interface IAppContent_CrudResource {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content/{id}?privileges={appendPrivileges}", Public = true, ID = "10062aa0-d45d-33a8-f38a-00a3f43dfa42")]
        global::Repository.Domain.Model.AppContent Get(
            System.Guid id, 
            bool appendPrivileges = false);
        /// <summary>
        /// Same path as GetDefault in IAppContent_DefaultResource; the two routes differ only in
        /// their query keys.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7beac741-3ef3-bb91-d981-fdf36b4afe7b")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> GetAllAsCondensed(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Identical signature to GetAllAsCondensed; only the /full segment separates the two
        /// routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a5f275e1-0405-c812-04fc-18c65643c030")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> GetAll(
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/app/content/count?filter={filter}", Public = true, ID = "3551d342-21c3-7804-757f-898ff914851a")]
        int GetCount(
            string filter = null);
        /// <summary>
        /// The AppContent is posted as the body. privilegesFilter is a long whose default,
        /// 4294967295, equals 2^32 − 1, the largest unsigned 32-bit value.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/content/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "0b4085d4-3664-0e14-4a2b-5e9feaf6d58c")]
        System.Collections.Generic.List<string> PreviewPrivileges(
            global::Repository.Domain.Model.AppContent item, 
            long privilegesFilter = 4294967295L);
    }
}
