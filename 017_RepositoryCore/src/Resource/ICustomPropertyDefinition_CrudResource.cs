/*
 * Declares the create, read, update and delete REST surface for CustomPropertyDefinition, where
 * each method's RESTMethod attribute gives its HTTP verb and a URI template with placeholders
 * named after its parameters. Reads fetch one definition by Guid, a condensed or full list
 * filtered and ordered by optional strings, or only a count. Write and preview methods read their
 * definition, or list of definitions for AddMany, from the body parameter named in the attribute.
 * The appendPrivileges flag, where present, is false unless the query sets it.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICustomPropertyDefinition_CrudResource
    {
        /// <summary>
        /// The Guid is taken from the {id} path segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/custompropertydefinition/{id}?privileges={appendPrivileges}", Public = true, ID = "d100d5ff-4398-43a0-66dc-056a1ddb017d")]
        CustomPropertyDefinition Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/custompropertydefinition?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2ff8dc35-cf5e-5da7-3706-1208da62d91a")]
        List<CustomPropertyDefinition> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Shares filter, orderBy and appendPrivileges with GetAllAsCondensed; only the /full
        /// segment separates them.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/custompropertydefinition/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2e596c28-79da-1d7b-3969-2979f318e017")]
        List<CustomPropertyDefinition> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Only filter applies to the count.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/custompropertydefinition/count?filter={filter}", Public = true, ID = "7c8750b5-6e63-5221-8dff-4f3357240aea")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/custompropertydefinition?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "c6cdb707-6281-6422-cd5d-e0b4900ff4f6")]
        CustomPropertyDefinition Add(CustomPropertyDefinition item, bool appendPrivileges = false);

        /// <summary>
        /// Body binding targets the list items, not a single item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/custompropertydefinition/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "3f32fca0-7e6a-5ad1-07ef-ce2cbc4e81e9")]
        List<CustomPropertyDefinition> AddMany(List<CustomPropertyDefinition> items, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/custompropertydefinition/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "740e1109-ab58-5000-2015-204ae322eaf1")]
        bool PreviewCreatePrivilege(CustomPropertyDefinition item);

        /// <summary>
        /// 4294967295 is 2^32 - 1, too large for int, which is why privilegesFilter is a long.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/custompropertydefinition/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "9377e3b0-f748-1bce-c126-4b65503c882d")]
        List<string> PreviewPrivileges(CustomPropertyDefinition item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// The Guid comes from the path and the definition from the body; this is the single method
        /// here marked CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/custompropertydefinition/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "d20f8d25-2717-b3a4-5f07-d3f02333d99f")]
        CustomPropertyDefinition Update(CustomPropertyDefinition item, Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/custompropertydefinition/{id}", Public = true, ID = "1ef2636b-7de9-b70d-f79b-f9e759847836")]
        void Delete(Guid id);
    }
}
