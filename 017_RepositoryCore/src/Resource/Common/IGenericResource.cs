using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Common
{
    /// <summary>
    /// Defines the interface for all Repository Object Resources
    /// </summary>
    public interface IGenericResource<T> where T : class, IValidatable<T>, IRepositoryObject
    {
        /// <summary>
        /// Gets an interface to the CLI supplied resource which shall interact with CRUD-operations for a resource
        /// </summary>
        Type ModelType { get; }

        /// <summary>
        /// Gets one item from corresponding resource
        /// </summary>
        /// <param name="id">The item with the matching Id</param>
        /// <param name="appendPrivileges">If true appends privileges to resources</param>
        T Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items for corresponding resource.
        /// All batch operations shall be ment to return items listed most current first
        /// </summary>
        /// <param name="appendPrivileges">If true appends privileges to resources</param>
        /// <param name="filter">Optional parameter. May be used to filter the calls.</param>
        /// <param name="orderBy">Optional parameter. May be used to order and sort the calls.</param>
        List<T> GetAll(bool appendPrivileges = false, string filter = null, string orderBy = null);

        /// <summary>
        /// Returns the collection size of the resource optionally filtered by the filter clause
        /// </summary>
        /// <param name="filter">The filter to be used</param>
        int GetCount(string filter = null);

        /// <summary>
        /// Add a new item for the corresponding resource taking the POSTed resource as parameter
        /// </summary>
        /// <param name="item">Item to be added</param>
        /// <param name="appendPrivileges">If true used to allow caller to add filtered set of resource. I.e. add only user accessible resources</param>
        T Add(T item, bool appendPrivileges = false);

        /// <summary>
        /// Add many new items to the database
        /// </summary>
        /// <param name="items">The items to add</param>
        /// <param name="appendPrivileges">If true appends privileges to resources</param>
        List<T> AddMany(List<T> items, bool appendPrivileges = false);

        /// <summary>
        /// Return preview based on ValidationResult, which means that preview can fail even if user has create privilege.
        /// All other privileges must be false (update, delete, publish, read and exportToStream).
        /// </summary>
        /// <param name="item">The resource subject to a create invocation</param>
        bool PreviewCreatePrivilege(T item);

        /// <summary>
        /// Updates a single resource
        /// </summary>
        /// <param name="id">The GUID of the resource to be updated</param>
        /// <param name="item">The replacement resource content</param>
        /// <param name="appendPrivileges">If true appends privileges to resource</param>
        T Update(Guid id, T item, bool appendPrivileges = false);

        /// <summary>
        /// Delete a resource within corresponding domain through the resource
        /// </summary>
        /// <param name="id">The Guid of the resource to be deleted</param>
        void Delete(Guid id);
    }
}
