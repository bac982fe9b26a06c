using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// IGenericBaseObjectResource<BaseModel> defines the interface for a Base Model Resources
    /// </summary>
    public interface IGenericBaseObjectResource<TBase> where TBase : class, IBaseObject
    {
        /// <summary>
        /// Gets an interface to the CLI supplied resource which shall interact with CRUD-operations for a resource
        /// </summary>
        Type ModelType { get; }

        /// <summary>
        /// Get all items for corresponding resource.
        /// All batch operations shall be ment to return items listed most current first
        /// </summary>
        /// <param name="appendPrivileges">If true appends privileges to resources</param>
        /// <param name="filter">Optional parameter. May be used to filter the calls.</param>
        /// <param name="orderBy">Optional parameter. May be used to order and sort the calls.</param>
        List<TBase> GetAll(bool appendPrivileges = false, string filter = null, string orderBy = null);

        /// <summary>
        /// Get all base objects by their correspondent selection IDs
        /// </summary>
        /// <returns></returns>
        List<TBase> GetAllBySelection(Guid id, bool appendPrivileges = false, string filter = null, string orderBy = null);


        /// <summary>
        /// Retrieve the a custom table-like nomenclature for the resource's data that will serve for consumers that do not
        /// need access to all entity data
        /// </summary>
        /// <param name="tableDefinition"></param>
        /// <param name="filter"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="sortColumn"></param>
        /// <param name="orderAscending"></param>
        /// <returns>Table</returns>
        Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn, bool orderAscending);

        /// <summary>
        /// Create a custom table based on a selection ID
        /// </summary>
        /// <param name="selectionId">The GUID of the selection set</param>
        /// <param name="tableDefinition"></param>
        /// <param name="filter"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="sortColumn"></param>
        /// <param name="orderAscending"></param>
        /// <returns></returns>
        Table CreateTableBySelection(Guid selectionId, TableDefinition tableDefinition, string filter, int skip,
            int take,
            string sortColumn, bool orderAscending);
    }
}
