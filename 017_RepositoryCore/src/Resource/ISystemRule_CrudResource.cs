/*
 * Maps create, read, update and delete on SystemRule onto HTTP routes under /systemrule. Each
 * method is bound by a RESTMethod attribute that gives its verb, URI template and a fixed ID.
 * Reads come as one item, a condensed list, a full list and a count. Writes take the rule from the
 * request body named by BodyParameter. Every route in this interface is marked Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISystemRule_CrudResource
    {
        /// <summary>
        /// The path id picks one rule. The appendPrivileges flag is false unless given, and it
        /// travels in the query on every route here except GetCount, the two preview calls and
        /// Delete.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/systemrule/{id}?privileges={appendPrivileges}", Public = true, ID = "aa05f4c6-7bf0-3be8-58bf-54a887f379ad")]
        SystemRule Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/systemrule?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "b469c818-2301-4fb3-b3a5-1fc18f5c8810")]
        List<SystemRule> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Differs from GetAllAsCondensed only by the extra /full segment. Both take the same
        /// optional filter, orderBy and privileges parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/systemrule/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2e96b486-959f-53f2-d3db-4be57f1ffc59")]
        List<SystemRule> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/systemrule/count?filter={filter}", Public = true, ID = "fb4960a1-eaf5-4045-c7e7-e4bcd83acedd")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/systemrule?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "c1728153-ab1a-03c3-fe17-643063314080")]
        SystemRule Add(SystemRule item, bool appendPrivileges = false);

        /// <summary>
        /// Reads a whole list from the body under the name items, while Add reads one rule under
        /// the name item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/systemrule/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "9cd3dcfe-0989-5fe9-893c-0539177c2f3e")]
        List<SystemRule> AddMany(List<SystemRule> items, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/systemrule/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "e6abbf7e-a4ab-e527-73b4-3b229c5b80f0")]
        bool PreviewCreatePrivilege(SystemRule item);

        /// <summary>
        /// privilegesFilter is a long whose default 0xFFFFFFFF sets only its low 32 bits. The
        /// result is a list of privilege names as strings for the posted rule.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/systemrule/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "0ad12bf2-94a4-d9a8-fbde-6f9dc3ece156")]
        List<string> PreviewPrivileges(SystemRule item, long privilegesFilter = 0xFFFFFFFF);

        /// <summary>
        /// This is the only route in the interface with CanPartialUpdate set. The id comes from the
        /// path and the rule from the body, so both must be supplied.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/systemrule/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "04bd47e5-4d02-dbf3-49f4-7c1572925048")]
        SystemRule Update(SystemRule item, Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/systemrule/{id}", Public = true, ID = "f9d003c8-24a2-40a5-bab2-3b60eaa1b40f")]
        void Delete(Guid id);
    }
}
