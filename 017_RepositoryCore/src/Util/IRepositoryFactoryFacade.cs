/*
 * Declares access to model repositories. They are either typed through a generic argument limited
 * to validatable repository objects or untyped through a runtime Type, and the facade also lists
 * all repositories and invalidates its cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Repository.Domain;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Util
{
    public interface IRepositoryFactoryFacade
    {
        IModelRepository<T> GetModelRepository<T>() where T : class, IValidatable<T>, IRepositoryObject;
        IModelRepository GetModelRepository(Type modelType);
        IEnumerable<IModelRepository> GetAllModelRepositories();
        void InvalidateCache();
    }
}
