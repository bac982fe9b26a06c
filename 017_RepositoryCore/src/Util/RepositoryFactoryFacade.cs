/*
 * Hands out model repositories and clears the query cache, resolving both from the Autofac
 * lifetime scope it was built with.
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
    /// <summary>
    /// This is the "Repository Factory"
    /// </summary>
    internal class RepositoryFactoryFacade : IRepositoryFactoryFacade
    {
        private readonly ILifetimeScope _lifetimeScope;
        public RepositoryFactoryFacade(ILifetimeScope lifetimeScope)
        {
            _lifetimeScope = lifetimeScope;
        }
        public IModelRepository<T> GetModelRepository<T>()
            where T : class, IValidatable<T>, IRepositoryObject
        {
            return _lifetimeScope.Resolve<IModelRepository<T>>();
        }

        public IModelRepository GetModelRepository(Type modelType)
        {
            // Closes IModelRepository<> over the runtime type, for example IModelRepository<App>
            // for typeof(App), and resolves that.
            return (IModelRepository)_lifetimeScope.Resolve(typeof(IModelRepository<>).MakeGenericType(modelType));
        }

        public IEnumerable<IModelRepository> GetAllModelRepositories()
        {
            // Lazy: one repository per registered model class is resolved as the sequence is
            // enumerated.
            return ModelRegistry.ModelClasses.Select(GetModelRepository);
        }

        public void InvalidateCache()
        {
            var cache = _lifetimeScope.Resolve<EFCache.ICache>();

            // Cache sets are named by model type name, so cached results for every model class are
            // dropped.
            cache?.InvalidateSets(ModelRegistry.ModelClasses.Select(type => type.Name));
        }
    }
}
