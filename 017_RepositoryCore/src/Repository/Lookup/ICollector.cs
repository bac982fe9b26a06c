using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Lookup
{
    /// <summary>
    /// collect repo items related to a different entity
    /// </summary>
    public interface ICollector
    {
        IEnumerable<IRepositoryObject> Find(Type modelType, IRepositoryObject item);
        /// <summary>
        /// Searches in the opposite direction to Find, starting from the source item.
        /// </summary>
        IEnumerable<IRepositoryObject> FindReverse(Type modelType, IRepositoryObject sourceItem);
    }
}
