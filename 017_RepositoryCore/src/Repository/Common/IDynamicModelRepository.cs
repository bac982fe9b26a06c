using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Provides a dynamic wrapper around the Model Repository.
    /// </summary>
    public interface IDynamicModelRepository
    {
        /// <summary>
        /// Gets the item with the given id.
        /// </summary>
        IRepositoryObject Get(Type modelType, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Gets the item with the given id if it exists
        /// </summary>
        IRepositoryObject GetOrDefault(Type modelType, Guid id);

        /// <summary>
        /// Gets all items of the given type.
        /// </summary>
        IEnumerable<IRepositoryObject> GetAll(Type modelType, Expression expression = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets all items of the given type.
        /// </summary>
        IEnumerable<T> GetAllGeneric<T>(Type modelType, Expression expression = null, bool appendPrivileges = false) where T : IRepositoryObject;

        /// <summary>
        /// Gets all items of the given type.
        /// </summary>
        IEnumerable<IRepositoryObject> GetAllBySelection(Type modelType, Guid selectionId, Expression expression = null, bool appendPrivileges = false);
        
        /// <summary>
        /// Gets all items of the given type.
        /// </summary>
        IEnumerable<T> GetAllBySelectionGeneric<T>(Type modelType, Guid selectionId, Expression expression = null, bool appendPrivileges = false) where T : IRepositoryObject;

        /// <summary>
        /// Creates a Table with the given parameters.
        /// </summary>
        Table CreateTable(Type modelType, TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending);

        /// <summary>
        /// Creates a Table with the given parameters.
        /// </summary>
        Table CreateTableBySelection(Type modelType, Guid selectionId, TableDefinition tableDefinition, Expression filter, int skip, int take, string sortColumn, bool orderAscending);

        /// <summary>
        /// Updates the given item.
        /// </summary>
        IRepositoryObject Update(Type modelType, IRepositoryObject item);
    }
}
