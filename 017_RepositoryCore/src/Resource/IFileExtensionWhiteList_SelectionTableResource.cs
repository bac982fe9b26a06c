using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Operations available for type FileExtensionWhiteList via selections
    /// </summary>
    public interface IFileExtensionWhiteList_SelectionTableResource
    {
        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/fileextensionwhitelist?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "cc262103-58f6-0128-4147-d4c2e3689942")]
        List<FileExtensionWhiteList> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="orderBy">Order by expression</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>FileExtensionWhiteList</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/fileextensionwhitelist/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true,
            ID = "c96480e0-b607-f803-35cb-3014cb31b931")]
        List<FileExtensionWhiteList> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <returns>int</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/fileextensionwhitelist/count?filter={filter}", Public = true,
            ID = "27492e46-b311-a41d-ccc0-a63ea98f4838")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get synthetic by selection
        /// </summary>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        /// <param name="appendPrivileges">Append privileges in response payload</param>
        /// <returns>SyntheticRootEntity</returns>
        [RESTMethod(Method = HTTPMethod.GET,
            URITemplate = "/selection/{id}/fileextensionwhitelist/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true,
            ID = "5570f671-3085-e112-cb43-c3b3611b757c")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Create a table from FileExtensionWhiteList objects
        /// </summary>
        /// <param name="tableDefinition">Table definition</param>
        /// <param name="filter">Filter</param>
        /// <param name="skip">Skip</param>
        /// <param name="take">Take</param>
        /// <param name="sortColumn">sort column</param>
        /// <param name="orderAscending">Sort order</param>
        /// <returns>New table</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/fileextensionwhitelist/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "f98ea58c-1e65-1da0-d06d-406a476393c2")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create a table from FileExtensionWhiteList objects by selection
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
            URITemplate = "/selection/{id}/fileextensionwhitelist/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true,
            ID = "371d4f8a-12fd-8e43-a8ee-cff71e0630a9")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Create selection by type
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Selection</returns>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/selection/fileextensionwhitelist?filter={filter}", Public = true,
            ID = "c2cad184-5034-c0cc-3919-442c65c58710")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Update selection by synthetic
        /// </summary>
        /// <param name="item">SyntheticRootEntity</param>
        /// <param name="id">Id in the selections table</param>
        /// <param name="filter">Filter</param>
        [RESTMethod(Method = HTTPMethod.PATCH,
            URITemplate = "/selection/{id}/fileextensionwhitelist/synthetic?filter={filter}", BodyParameter = "item", Public = true,
            ID = "10f77b4d-ec48-3f0e-1b39-b982d8c33bcd")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
    }
}
