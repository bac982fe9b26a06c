/*
 * Declares the CRUD REST routes for CompositeEventRuleOperational items under
 * /compositeeventruleoperational. Items can be read by GUID, listed or counted with a filter and
 * ordering, added one at a time or in a batch, previewed for privileges, partly updated and
 * deleted. Ids come from the route, and BodyParameter names the parameter that receives the
 * request body.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ICompositeEventRuleOperational_CrudResource
    {
        /// <summary>
        /// The id is taken from the path, and appendPrivileges defaults to false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventruleoperational/{id}?privileges={appendPrivileges}", Public = true, ID = "1abaaf7b-1b75-7d77-73f6-64a19d5e3768")]
        CompositeEventRuleOperational Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Same path as GetDefault in the Default resource, which differs only by using the
        /// listentries query key in place of filter, orderby and privileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventruleoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "3207ae82-0214-8adf-af39-39b5a3b699f2")]
        List<CompositeEventRuleOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Only the /full suffix separates this route from GetAllAsCondensed, and the return types
        /// match.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventruleoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "dc2c0797-8f15-ef73-ca61-d274e605884b")]
        List<CompositeEventRuleOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/compositeeventruleoperational/count?filter={filter}", Public = true, ID = "45ce9361-8c5d-77d5-941b-8f3b14b24b03")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventruleoperational?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "39c1085c-2e8d-118d-cf61-9ec2d8ceec51")]
        CompositeEventRuleOperational Add(CompositeEventRuleOperational item, bool appendPrivileges = false);

        /// <summary>
        /// Takes a list body at /many and returns a list, while Add handles one item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventruleoperational/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "8ef5e3f1-056f-ddcb-0adc-5953b40f520a")]
        List<CompositeEventRuleOperational> AddMany(List<CompositeEventRuleOperational> items, bool appendPrivileges = false);

        /// <summary>
        /// Returns a bool for the posted item, with no query values.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventruleoperational/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "c0bc6f43-eeff-321c-6fe2-68bdfb379df8")]
        bool PreviewCreatePrivilege(CompositeEventRuleOperational item);

        /// <summary>
        /// The default privilegesFilter of 4294967295 equals 2^32 − 1, so every one of the low 32
        /// bits is set, stored in a long.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventruleoperational/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "84c956bf-f557-b1fc-4bf9-8a069a2b0ada")]
        List<string> PreviewPrivileges(CompositeEventRuleOperational item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// A PATCH with CanPartialUpdate set, where the item is bound from the body and the id from
        /// the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/compositeeventruleoperational/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "315572fd-b277-d01e-51ca-e1a4b37f905f")]
        CompositeEventRuleOperational Update(CompositeEventRuleOperational item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Takes only the path id, with no body and no result.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/compositeeventruleoperational/{id}", Public = true, ID = "69b60169-7b45-d578-b9d7-bb1abf79282d")]
        void Delete(Guid id);
    }
}
