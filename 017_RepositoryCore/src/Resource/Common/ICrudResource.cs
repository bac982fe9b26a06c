/*
 * Declares create, read, update, delete and count operations for one repository object type T,
 * which must be a class that validates itself and is a repository object. Every method that
 * returns items takes an appendPrivileges flag that defaults to false, and the list methods also
 * take optional filter and orderBy strings.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Resource.Common
{
    public interface ICrudResource<T> where T : class, IValidatable<T>, IRepositoryObject
    {
        T Get(Guid id, bool appendPrivileges = false);

        List<T> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        List<T> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        int GetCount(string filter = null);

        T Add(T item, bool appendPrivileges = false);

        List<T> AddMany(List<T> items, bool appendPrivileges = false);

        bool PreviewCreatePrivilege(T item);
        /// <summary>
        /// The default privilegesFilter, 4294967295, is the value with each of the low 32 bits set.
        /// </summary>
        List<string> PreviewPrivileges(T item, long privilegesFilter = 4294967295L);

        T Update(T item, Guid id, bool appendPrivileges = false);

        void Delete(Guid id);
    }
}
