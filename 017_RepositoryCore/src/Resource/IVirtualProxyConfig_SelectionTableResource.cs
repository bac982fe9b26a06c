/*
 * Maps the selection and table operations for VirtualProxyConfig onto REST endpoints through
 * RESTMethod attributes. Each URI template placeholder names a method parameter, and BodyParameter
 * names the parameter read from the request body. Member names and signatures match
 * IGenericExtendedResource for VirtualProxyConfig, but this interface does not inherit from it.
 * Selection-scoped routes carry the selection Guid as {id}.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IVirtualProxyConfig_SelectionTableResource
    {
        /// <summary>
        /// The query key orderby is lower case while its placeholder {orderBy} names the parameter,
        /// and the key privileges fills appendPrivileges. The /full route below uses the same
        /// scheme and differs only by its path suffix.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/virtualproxyconfig?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
          Public = true, ID = "e1c347bc-6e93-40f6-0d8c-20ccdb45576b")]
        List<VirtualProxyConfig> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/virtualproxyconfig/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
          Public = true, ID = "b2927b87-ef4e-0dd1-0de5-e6f2536a69f1")]
        List<VirtualProxyConfig> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The count takes only a filter, so its route has no orderby or privileges keys.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/virtualproxyconfig/count?filter={filter}",
            Public = true, ID = "acd10c5f-7094-3129-3610-8ae10b6bab5e")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// The PUT further down uses this same path with body parameter item and writes the view
        /// back through UpdateSelectionBySynthetic.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/virtualproxyconfig/synthetic?filter={filter}&privileges={appendPrivileges}",
          Public = true, ID = "7172143c-3d47-0c7f-eb9e-09e3cdee0744")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null,
           bool appendPrivileges = false);

        // ************************************************************************************************************
        // ************************************ Table and Selection functions *****************************************
        // ************************************************************************************************************

        [RESTMethod(Method = HTTPMethod.POST, BodyParameter = "tableDefinition",
            URITemplate = "/virtualproxyconfig/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
          Public = true, ID = "c4c37121-a16b-2fb3-a0c1-2746001fe392")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null,
          bool orderAscending = true);

        /// <summary>
        /// The route of CreateTable above has no selection segment. This variant names its
        /// selection parameter id, not selectionId as in IGenericExtendedResource, and the {id}
        /// placeholder binds to it. Both table methods default skip and take to 0 and
        /// orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, BodyParameter = "tableDefinition",
            URITemplate = "/selection/{id}/virtualproxyconfig/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
          Public = true, ID = "64019c8a-df58-b534-a424-71834d5f75a1")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null,
           bool orderAscending = true);

        /// <summary>
        /// Creates a selection by POST with no body, using only the optional filter from the query
        /// string.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/virtualproxyconfig?filter={filter}",
          Public = true, ID = "cdf47031-dbb7-171c-a19a-6c952b3f21ae")]
        Selection CreateSelectionByType(string filter = null);

        // ********************************************************************************************
        // ************************************ Update methods ****************************************
        // ********************************************************************************************
        [RESTMethod(Method = HTTPMethod.PUT, BodyParameter = "item",
            URITemplate = "/selection/{id}/virtualproxyconfig/synthetic?filter={filter}",
            Public = true, ID = "3160fa1a-44e1-ce26-84c0-b8c7ad2b8578")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Uses the same path as the condensed GET listing, with only the filter key, so the HTTP
        /// method alone decides between reading and deleting the selection's items.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/virtualproxyconfig?filter={filter}",
          Public = true, ID = "6d09954c-61e0-b708-5b2f-097ce6bd89a0")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}
