/*
 * Selection repository with two extra members: a notice that an item of type T with a given id was
 * deleted, and deletion by a Func predicate.
 */
using System;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Domain.Repository
{
    public interface ISelectionRepository : IModelRepository<Selection>
    {
        void ItemDeleted<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;
        void Delete(Func<Selection, bool> func);
    }
}
