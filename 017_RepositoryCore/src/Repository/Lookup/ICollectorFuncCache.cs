/*
 * Internal contract that, given an object and its source type, finds related objects of a sought
 * type in a supplied repository, and tells per type pair whether to use reverse lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository.Lookup
{
    internal interface ICollectorFuncCache
    {
        IEnumerable<IRepositoryObject> Find(
            IRepositoryObject t,
            Type sourceType,
            Type soughtType,
            IModelRepository soughtRepository);

        bool ShouldGetFromReverseLookup(Type sourceType, Type soughtType);
    }
}
