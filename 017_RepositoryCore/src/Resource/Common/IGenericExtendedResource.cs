/*
 * Extends a resource type T with operations scoped by a selection Guid: listing, counting,
 * deleting, table building, and a synthetic root entity view that can be read and written back.
 * Each selection-scoped method takes the selection Guid first and an optional filter.
 * CreateSelectionByType builds a Selection from an optional filter alone.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Common
{
    public interface IGenericExtendedResource<T>
        where T : class, IValidatable<T>, IRepositoryObject
    {
        List<T> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        List<T> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        int GetCountBySelection(Guid id, string filter = null);
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// Takes the same SyntheticRootEntity shape that GetSyntheticBySelection returns, for a
        /// selection id and filter.
        /// </summary>
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// The table methods declare no default values, so callers pass filter, skip, take, sort
        /// column and direction explicitly.
        /// </summary>
        Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn,
            bool orderAscending);

        Table CreateTableBySelection(TableDefinition tableDefinition, Guid selectionId, string filter, int skip,
            int take,
            string sortColumn, bool orderAscending);

        Selection CreateSelectionByType(string filter = null);

        void DeleteBySelection(Guid id, string filter = null);
    }
}
