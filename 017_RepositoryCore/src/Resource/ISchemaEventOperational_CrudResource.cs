/*
 * Declares the full REST contract for SchemaEventOperational entities: single and list reads,
 * counts, single and batch adds, privilege previews, update and delete. Every route is flagged
 * Public. List reads come in condensed and full forms that share the filter, orderby and
 * privileges query parameters.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISchemaEventOperational_CrudResource
    {
        /// <summary>
        /// A direct caller that omits appendPrivileges gets false, as in every method here that
        /// takes it.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaeventoperational/{id}?privileges={appendPrivileges}", Public = true, ID = "ecc8a51d-affb-09a6-889d-8e61eab350c2")]
        SchemaEventOperational Get(Guid id, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaeventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e1134832-4bd8-4baa-fac0-d218b91bc72e")]
        List<SchemaEventOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// Only the /full segment sets this route apart from GetAllAsCondensed; both take the same
        /// query parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaeventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "cabd8c37-4528-5516-6455-154929710fc4")]
        List<SchemaEventOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/schemaeventoperational/count?filter={filter}", Public = true, ID = "fd3debad-b08a-cdb2-b5fc-dfde7ec302ca")]
        int GetCount(string filter = null);
        /// <summary>
        /// The entity arrives in the body bound to item, and appendPrivileges comes from the query.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaeventoperational?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "61590576-4f8e-11d8-4bf5-ac99f82a13e2")]
        SchemaEventOperational Add(SchemaEventOperational item, bool appendPrivileges = false);
        /// <summary>
        /// Batch form of Add: the body is a list bound to items, and the result is also a list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaeventoperational/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "f59e7d4e-bdbe-160a-f4c1-8394b8d821a1")]
        List<SchemaEventOperational> AddMany(List<SchemaEventOperational> items, bool appendPrivileges = false);
        /// <summary>
        /// Returns a single bool for the posted entity and takes no query parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaeventoperational/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "6276731e-0184-2d6a-4e04-94073044072c")]
        bool PreviewCreatePrivilege(SchemaEventOperational item);
        /// <summary>
        /// privilegesFilter defaults to uint.MaxValue, 4294967295, a long with its 32 low bits set
        /// and its high 32 bits clear; the result is a list of strings.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaeventoperational/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "f62e26e8-ce02-0cca-34b3-bf03bf55295d")]
        List<string> PreviewPrivileges(SchemaEventOperational item, long privilegesFilter = uint.MaxValue);
        /// <summary>
        /// The id comes from the path and the entity from the body, and the route is flagged
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/schemaeventoperational/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "38a757c1-2f81-02fa-8629-5ea6d095132d")]
        SchemaEventOperational Update(SchemaEventOperational item, Guid id, bool appendPrivileges = false);
        /// <summary>
        /// Takes only the path id and returns nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/schemaeventoperational/{id}", Public = true, ID = "5eea305a-2cb0-2c4b-46fb-66753384ce9e")]
        void Delete(Guid id);
    }
}
