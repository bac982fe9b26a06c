using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Operations available for type ExternalProgramTaskOperational via selections
    /// </summary>
    public interface IExternalProgramTaskOperational_SelectionTableResource
    {
        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "5f358adc-a1da-e850-07d3-b1da57c6c0c8")]
        List<ExternalProgramTaskOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTaskOperational</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "569053a8-d87a-38cb-a36c-d3622275f399")]
        List<ExternalProgramTaskOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtaskoperational/count?filter={filter}", Public = true,
            ID = "66db1b16-34c5-046c-c825-f5af38bef62b")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get synthetic by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>SyntheticRootEntity</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtaskoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true,
            ID = "2621087e-d21c-4a29-a857-4ddd6cdd686f")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Create a table from ExternalProgramTaskOperational objects
        /// </summary>
        /// <param name="tableDefinition">Table definition</param>
        /// <param name="filter">Filter</param>
        /// <param name="skip">Skip</param>
        /// <param name="take">Take</param>
        /// <param name="sortColumn">sort column</param>
        /// <param name="orderAscending">Sort order</param>
        /// <returns>New table</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "a57ca71d-82de-e026-930f-f02483d89195")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a table from ExternalProgramTaskOperational objects by selection
        /// </summary>
        /// <param name="tableDefinition">Table definition</param>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="skip">Skip</param>
        /// <param name="take">Take</param>
        /// <param name="sortColumn">sort column</param>
        /// <param name="orderAscending">Sort order</param>
        /// <returns>New table</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/selection/{id}/externalprogramtaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "b1a0c294-3a0d-138c-8bc3-a753227b7244")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create selection by type
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Selection</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/selection/externalprogramtaskoperational?filter={filter}", Public = true,
            ID = "6fb48239-e494-10e3-372e-66d856a22b7d")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Update selection by synthetic
        /// </summary>
        /// <param name="item">SyntheticRootEntity</param>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/selection/{id}/externalprogramtaskoperational/synthetic?filter={filter}", BodyParameter = "item", Public = true,
            ID = "4d303a27-8c49-c6cc-b9fa-41ef19017611")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Delete a selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        [RESTMethod(Method = HTTPMethod.DELETE,
            URITemplate = "/selection/{id}/externalprogramtaskoperational?filter={filter}", Public = true,
            ID = "3d8b1a94-a70e-2b17-3be1-7fabd23d661e")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}
