/*
 * Exposes the create, read, update and delete routes for Tag under /tag. Each RESTMethod attribute
 * fixes the HTTP verb, URI template and an ID. Reads cover one tag, condensed and full lists, and
 * a count. Add, AddMany, the previews and Update take their payload from the body parameter named
 * in the attribute. All routes are Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ITag_CrudResource
    {
        /// <summary>
        /// Uses the path id to pick the tag. appendPrivileges is optional and false by default, as
        /// on every list, add and update route here.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tag/{id}?privileges={appendPrivileges}", Public = true, ID = "5fd71008-e01d-a21c-2a67-31bc401adadc")]
        Tag Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tag?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ea2fcc5a-666c-269d-f584-9d837dcc57a2")]
        List<Tag> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The /full segment is the only route difference from the condensed GetAllAsCondensed.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tag/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "27ef69ce-d402-7d93-86be-532faa645c47")]
        List<Tag> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Takes only an optional filter: no ordering and no privileges flag, since a count returns
        /// a plain int.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/tag/count?filter={filter}", Public = true, ID = "1ae8ae4f-1c76-7e42-a2d9-6ea28beed459")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/tag?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "33250a85-24f9-b14e-a374-8d202802d2f7")]
        Tag Add(Tag item, bool appendPrivileges = false);

        /// <summary>
        /// The body must hold a list named items; Add reads a single tag named item instead.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/tag/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "a341085f-8add-1d63-3688-15c6bf41402b")]
        List<Tag> AddMany(List<Tag> items, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/tag/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "4c417686-1715-05fc-1dfa-2f115161c0da")]
        bool PreviewCreatePrivilege(Tag item);

        /// <summary>
        /// privilegesFilter defaults to 0xFFFFFFFF, a long with just its low 32 bits set. The
        /// posted tag yields a list of privilege names.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/tag/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "70f2ff0f-4d4a-18ee-31b5-af7ab6e76a31")]
        List<string> PreviewPrivileges(Tag item, long privilegesFilter = 0xFFFFFFFF);

        /// <summary>
        /// CanPartialUpdate is set on this route alone. The id comes from the path and the tag from
        /// the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/tag/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "f1851931-81fe-cc3e-cd6f-a3ea975c3603")]
        Tag Update(Tag item, Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/tag/{id}", Public = true, ID = "50cf36f7-cd41-b75d-0039-427e9f9889be")]
        void Delete(Guid id);
    }
}
