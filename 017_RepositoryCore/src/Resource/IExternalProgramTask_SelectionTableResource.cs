using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Operations available for type ExternalProgramTask via selections
    /// </summary>
    public interface IExternalProgramTask_SelectionTableResource
    {
        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "a840fc0c-4b86-e906-4a1a-50a06810f297")]
        List<ExternalProgramTask> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>ExternalProgramTask</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "9eeaa83e-ad75-507e-80df-e1188ce37aa1")]
        List<ExternalProgramTask> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtask/count?filter={filter}", Public = true,
            ID = "dec4c979-7eb3-65ee-76d4-c303fac71a9e")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get synthetic by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>SyntheticRootEntity</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/externalprogramtask/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true,
            ID = "92afc0e2-75d8-083f-d797-0f56fa02ece1")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Create a table from ExternalProgramTask objects
        /// </summary>
        /// <param name="tableDefinition">Table definition</param>
        /// <param name="filter">Filter</param>
        /// <param name="skip">Skip</param>
        /// <param name="take">Take</param>
        /// <param name="sortColumn">sort column</param>
        /// <param name="orderAscending">Sort order</param>
        /// <returns>New table</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/externalprogramtask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "91f734ed-0cb6-4a76-1cfb-45d8ffc597da")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a table from ExternalProgramTask objects by selection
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
            URITemplate = "/selection/{id}/externalprogramtask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "28f390ea-6a46-eeeb-f930-79e8c92e7b45")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create selection by type
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Selection</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/selection/externalprogramtask?filter={filter}", Public = true,
            ID = "94002a31-3b52-352c-f2f5-c767064eaf71")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Update selection by synthetic
        /// </summary>
        /// <param name="item">SyntheticRootEntity</param>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/selection/{id}/externalprogramtask/synthetic?filter={filter}", BodyParameter = "item", Public = true,
            ID = "ef60be2a-99b8-b275-7d6a-a2e1582ddd87")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Delete a selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        [RESTMethod(Method = HTTPMethod.DELETE,
            URITemplate = "/selection/{id}/externalprogramtask?filter={filter}", Public = true,
            ID = "e745690b-cd70-98c9-be30-85311cd30fa6")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}
