/*
 * Keeps an Entity Framework change tracker consistent when several in-memory instances share one
 * identity. GetUniqueEntities fills a map from resolved type and ID to one chosen instance per
 * identity. UpdateReferences and DetachOrphanedInstances both take that map: the first repoints
 * tracked entities' properties at the chosen instances, and the second detaches tracked entries
 * that are not among them. GetReferenceIdMap and GetReferredIdsForType read reference properties
 * by reflection to collect referenced IDs. The methods that take a context throw
 * InvalidOperationException unless it is a DbContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common;
using Repository.Core.Repository.Database.Common;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Repository.Common
{
    public static class EntityFrameworkInstanceResolver
    {
        /// <summary>
        /// Maps an instance's runtime type to the type used in identity keys and as the source of
        /// reflected properties; every method shares it so that keys and lookups agree.
        /// </summary>
        private static readonly ITypeResolver _typeResolver = new EntityFrameworkTypeResolver();

        /// <summary>
        /// Detaches tracked entities that are not among the unique entities.
        /// </summary>
        public static void DetachOrphanedInstances(IDatabaseContext context, IDictionary<EntityIdentity, IPersistableObject> uniqueEntities)
        {
            var dbContext = context as DbContext;
            if (dbContext != null)
            {
                // Entries are matched by reference against the map's values, so a tracked copy
                // with the same ID as a kept instance is still detached; each entry scans all
                // values.
                foreach (var entry in dbContext.ChangeTracker.Entries().Where(entry => !uniqueEntities.Values.Any(o => o == entry.Entity)))
                {
                    entry.State = EntityState.Detached;
                }
            }
            else
            {
                throw new InvalidOperationException("Only valid with Entity Framework database contexts");
            }
        }

        /// <summary>
        /// Updates changed references to point to the latest version of aggregates to make sure Entity Framework has a consistent view of the world when syncing.
        /// </summary>
        public static void UpdateReferences(IDatabaseContext context, IDictionary<EntityIdentity, IPersistableObject> uniqueEntities)
        {
            var dbContext = context as DbContext;
            if (dbContext != null)
            {
                // Each tracked entity is cast with as, and its properties are repointed against
                // the map.
                foreach (var entry in dbContext.ChangeTracker.Entries())
                    ChangeReferences(entry.Entity as IPersistableObject, uniqueEntities);
            }
            else
            {
                throw new InvalidOperationException("Only valid with Entity Framework database contexts");
            }
        }

        /// <summary>
        /// Fills and returns the dictionary passed in, so entries left from an earlier call take
        /// part in the choice. Entries are visited in change-tracker order, and for each identity
        /// the first one seen is kept unless a later one wins ShouldReplaceEntity. For example, an
        /// Added instance with ID X is stored, then an Unchanged instance with ID X replaces it,
        /// and a later Modified one with ID X would replace that in turn.
        /// </summary>
        public static IDictionary<EntityIdentity, IPersistableObject> GetUniqueEntities(IDatabaseContext context, IDictionary<EntityIdentity, IPersistableObject> uniqueEntities)
        {
            var dbContext = context as DbContext;
            if (dbContext != null)
            {
                foreach (var entry in dbContext.ChangeTracker.Entries())
                {
                    // The cast throws if a tracked entity does not implement IPersistableObject.
                    var mostAuthorativeEntity = (IPersistableObject)entry.Entity;
                    var thisIdentity = new EntityIdentity(_typeResolver.GetType(mostAuthorativeEntity.GetType()), mostAuthorativeEntity.ID);
                    IPersistableObject previousEntity;
                    if (!uniqueEntities.TryGetValue(thisIdentity, out previousEntity) ||
                        ShouldReplaceEntity(mostAuthorativeEntity, previousEntity, dbContext, thisIdentity))
                        uniqueEntities[thisIdentity] = mostAuthorativeEntity;
                }
            }
            else
            {
                throw new InvalidOperationException("Only valid with Entity Framework database contexts");
            }
            return uniqueEntities;
        }

        /// <summary>
        /// Returns false for a keeper identity. Returns true when the candidate is Unchanged and
        /// the stored instance is Added, or whenever the candidate is Modified. Otherwise returns
        /// false, so an Added candidate over an Unchanged stored instance keeps the stored one.
        /// </summary>
        private static bool ShouldReplaceEntity(IPersistableObject entity, IPersistableObject previousEntity, DbContext context, EntityIdentity oldEntityIdentity)
        {
            if (oldEntityIdentity.IsKeeper)
            {
                return false;
            }

            var entityEntry = context.Entry(entity);
            var existingEntry = context.Entry(previousEntity);
            if (entityEntry.State == EntityState.Unchanged && existingEntry.State == EntityState.Added)
            {
                return true;
            }
            if (entityEntry.State == EntityState.Modified)
                return true;
            return false;
        }
        
        private static void LogChanges(DbContext DbContext)
        {
            Console.WriteLine("----------------------");
            foreach (var entry in DbContext.ChangeTracker.Entries())
                Console.WriteLine("{0} ({1}) -> {2}", entry.Entity.GetType(), ((IPersistableObject)entry.Entity).ID, entry.State);
            Console.WriteLine("----------------------");
            Console.WriteLine();
        }

        /// <summary>
        /// Repoints each property of referencingItem whose declared type exactly equals a key type
        /// to the map's instance with the same ID. It does this only when that instance differs by
        /// reference from the current value. Properties declared as a base type or interface are
        /// not matched.
        /// </summary>
        private static void ChangeReferences(IPersistableObject referencingItem, IDictionary<EntityIdentity, IPersistableObject> uniqueEntities)
        {
            foreach (var referencedType in uniqueEntities.Keys.Select(key => key.Type).ToArray())
            {
                var type = referencedType;
                foreach (var propertyInfo in referencingItem.GetType().GetProperties().Where(p => p.PropertyType == type))
                {
                    var referencedObject = propertyInfo.GetValue(referencingItem, null) as IPersistableObject;
                    IPersistableObject correctObject;
                    if (referencedObject != null &&
                        uniqueEntities.TryGetValue(new EntityIdentity(type, referencedObject.ID), out correctObject) &&
                        !ReferenceEquals(correctObject, referencedObject))
                        propertyInfo.SetValue(referencingItem, correctObject, null);
                }
            }
        }

        /// <summary>
        /// Yields lazily, once for each property whose declared type is exactly referredType and
        /// whose value is non-null, so two properties pointing at one entity yield its ID twice.
        /// </summary>
        public static IEnumerable<Guid> GetReferredIdsForType(IPersistableObject entity, Type referredType)
        {
            var type = referredType;
            foreach (var propertyInfo in entity.GetType().GetProperties().Where(p => p.PropertyType == type))
            {
                var referencedObject = propertyInfo.GetValue(entity, null) as IPersistableObject;
                if (referencedObject != null)
                {
                    yield return referencedObject.ID;
                }
            }
        }

        /// <summary>
        /// Groups the IDs of entities referenced from the map's instances by resolved type; the
        /// HashSets drop repeats, so an ID referred to from several places appears once under its
        /// type.
        /// </summary>
        public static IDictionary<Type, HashSet<Guid>> GetReferenceIdMap(IDictionary<EntityIdentity, IPersistableObject> uniqueInstances)
        {
            IDictionary<Type, HashSet<Guid>> result = new Dictionary<Type, HashSet<Guid>>();
            foreach (var instance in uniqueInstances.Values)
            {
                foreach (var property in GetSingleReferenceProperties(instance))
                {
                    var propertyValue = (IPersistableObject)property.GetValue(instance, null);
                    if (propertyValue != null)
                    {
                        AddIdMapping(result, propertyValue);
                    }
                }
                foreach (var property in GetMultiReferenceProperties(instance))
                {
                    var propertyValues = (IEnumerable)property.GetValue(instance, null);
                    if (propertyValues != null)
                    {
                        foreach (var propertyValue in propertyValues)
                        {
                            AddIdMapping(result, (IPersistableObject)propertyValue);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keys by the resolved type of the referenced object's runtime type, creating that type's
        /// set the first time it is seen.
        /// </summary>
        private static void AddIdMapping(IDictionary<Type, HashSet<Guid>> result, IPersistableObject repositoryObject)
        {
            HashSet<Guid> referencedIdSet;
            var propertyValueType = _typeResolver.GetType(repositoryObject.GetType());
            if (!result.TryGetValue(propertyValueType, out referencedIdSet))
            {
                referencedIdSet = new HashSet<Guid>();
                result.Add(propertyValueType, referencedIdSet);
            }
            referencedIdSet.Add(repositoryObject.ID);
        }

        /// <summary>
        /// Collection properties are generic types assignable to IEnumerable whose first generic
        /// argument is an IPersistableObject type, excluding NotMapped ones.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetMultiReferenceProperties(IPersistableObject repositoryObject)
        {
            return _typeResolver.GetType(repositoryObject.GetType()).GetProperties().Where(
                prop =>
                typeof(IEnumerable).IsAssignableFrom(prop.PropertyType) &&
                prop.PropertyType.IsGenericType &&
                typeof(IPersistableObject).IsAssignableFrom(prop.PropertyType.GetGenericArguments().First()) &&
                !Attribute.IsDefined(prop, typeof(NotMappedAttribute)));
        }

        /// <summary>
        /// Single references are properties whose type is assignable to IRepositoryObject,
        /// excluding those marked Navigational or NotMapped; they are read from the resolved type,
        /// not the runtime type.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetSingleReferenceProperties(IPersistableObject repositoryObject)
        {
            return _typeResolver.GetType(repositoryObject.GetType()).GetProperties().Where(
                prop =>
                typeof(IRepositoryObject).IsAssignableFrom(prop.PropertyType) &&
                !Attribute.IsDefined(prop, typeof(NavigationalAttribute)) &&
                !Attribute.IsDefined(prop, typeof(NotMappedAttribute)));
        }
    }
}
