/*
 * Declares list and table operations over a base type TBase that only has to implement
 * IBaseObject, unlike the typed resources, which also require validation and IRepositoryObject.
 * Its members match the read and table members of the generic extended resource, both over all
 * items and within a selection Guid.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource.Common
{
    public interface ISelectionTableBaseResource<TBase>
        where TBase : class, IBaseObject
    {
        /// <summary>
        /// The condensed and full variants share filter, orderBy and appendPrivileges parameters,
        /// which default to null, null and false.
        /// </summary>
        List<TBase> GetAllAsCondensed(string filter = null, string orderBy = null,
            bool appendPrivileges = false);

        List<TBase> GetAll(string filter = null, string orderBy = null,
            bool appendPrivileges = false);

        List<TBase> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null,
            bool appendPrivileges = false);

        List<TBase> GetAllBySelection(Guid id, string filter = null, string orderBy = null,
            bool appendPrivileges = false);

        Table CreateTable(TableDefinition tableDefinition, string filter, int skip, int take, string sortColumn,
            bool orderAscending);

        Table CreateTableBySelection(TableDefinition tableDefinition, Guid selectionId, string filter, int skip,
            int take,
            string sortColumn, bool orderAscending);
    }
}
