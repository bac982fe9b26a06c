/*
 * Declares the create, read, update and delete REST surface for CompositeEvent, each method tied
 * by its RESTMethod attribute to an HTTP verb and a URI template whose placeholders match the
 * method's parameter names. Reads come in four forms: one item by Guid, a condensed list or a full
 * list under the same optional filter and orderBy strings, and a bare count. Writes name the
 * parameter filled from the request body through BodyParameter. Every optional appendPrivileges
 * flag defaults to false.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICompositeEvent_CrudResource
    {
        /// <summary>
        /// The {id} segment binds to the Guid parameter, and appendPrivileges comes from the query
        /// string, false when omitted.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeevent/{id}?privileges={appendPrivileges}", Public = true, ID = "c4baa32a-fdfd-291f-1de1-a15594d116be")]
        CompositeEvent Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeevent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "09822260-7530-3015-49c8-8b5fe1071cd9")]
        List<CompositeEvent> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Differs from GetAllAsCondensed only by the extra /full segment; both take the same
        /// filter and orderBy.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeevent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "365a6cb6-6707-c8f9-884b-7060efe18e08")]
        List<CompositeEvent> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Takes filter but neither orderBy nor appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeevent/count?filter={filter}", Public = true, ID = "29e7ca04-2d25-415d-c1c4-6e4228eee646")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeevent?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "bddf0b94-ff92-359b-c3da-065483345381")]
        CompositeEvent Add(CompositeEvent item, bool appendPrivileges = false);

        /// <summary>
        /// The body parameter here is the list items rather than a single item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeevent/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "7ac1acc4-897c-2c9b-5c04-56a19ce74a19")]
        List<CompositeEvent> AddMany(List<CompositeEvent> items, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeevent/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "1a4d9d26-760a-b9a0-3817-226ceea65405")]
        bool PreviewCreatePrivilege(CompositeEvent item);

        /// <summary>
        /// The default 4294967295 is 2^32 - 1, which exceeds int.MaxValue and so needs a long.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeevent/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "0b359c32-7ba1-09c4-9561-4f942bba3aba")]
        List<string> PreviewPrivileges(CompositeEvent item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// The target Guid comes from the URI and the values from the body; this is the only method
        /// in the interface marked CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/compositeevent/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "8422917d-37e8-124d-07f9-8347d3f096ec")]
        CompositeEvent Update(CompositeEvent item, Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/compositeevent/{id}", Public = true, ID = "633f61f0-4c75-ac96-c45a-1b0cc6553ddd")]
        void Delete(Guid id);
    }
}
