/*
 * Declares seeding helpers that add repository objects when missing, add or update them by id or
 * by a custom identifier, and create service entities for a server node.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Seeding.Support
{
    public interface ICreationHelper
    {
        void AddIfNotExistsById<T>(T item) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new();
        T AddOrUpdateById<T>(T item, Action<T> updateAction = null) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new();
        /// <summary>
        /// updateAction is required here but optional in the overload above, and identifierDelegate
        /// may be left null.
        /// </summary>
        T AddOrUpdate<T>(T item, Action<T> updateAction, Expression<Func<T, bool>> identifierDelegate = null) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new();
        T CreateServiceEntity<T>(ServerNodeConfiguration configuration) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new();
        /// <summary>
        /// Same as the overload above, with an extra action for custom initialization.
        /// </summary>
        T CreateServiceEntity<T>(ServerNodeConfiguration configuration, Action<T> customInitializationAction) where T : class, IValidatable<T>, ICopyable<T>, IRepositoryObject, new();
    }
}
