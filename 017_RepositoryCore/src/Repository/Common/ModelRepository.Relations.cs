/*
 * Propagates changes to a repository item T onto its related records. Dependent records are
 * deleted when T items are deleted. Child-relation repositories are told to add, update or delete
 * their own records as T items are saved. Before an update, an ownership check rejects owner
 * changes the security filter forbids, and owner changes are written to the audit log. Nested
 * serializable classes carry per-value counts plus added and removed sets for reference, child and
 * custom-property lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Reflection;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Communication;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Repository.Domain;
using Repository.Domain.Repository.Common;
using Repository.Core.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Expressions;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Localization;
using System.Globalization;
using Repository.Core.Validation;

namespace Repository.Core.Repository.Common
{
    public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>
        where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        /// <summary>
        /// Looks up every relation that depends on T and gets each dependent type's repository. It
        /// asks each one to delete its rows tied to these items, so dependents go before or with
        /// their parents.
        /// </summary>
        protected void DeleteManyByRelations(IEnumerable<T> items)
        {
            ModelRegistry.LookupDependentRelations(typeof(T))
                .Select(relation => RepositoryFactory.GetModelRepository(relation.Type))
                .ToList()
                .ForEach(x => x.DeleteManyBy(typeof(T), items.Cast<IRepositoryObject>()));
        }

        /// <summary>
        /// Returns true only when the owner really changes and the security filter allows it. The
        /// new owner is dereferenced without a null check, so it must be set. Throws
        /// SecurityException when the change is not allowed.
        /// </summary>
        private bool CheckOwnershipChange(T persistedItem, IOwnedObject ownedItem)
        {
            // A persisted item with no owner compares as Guid.Empty. Any owner on the incoming
            // item then counts as a change and needs AllowChangeOwner.
            Guid persistedItemOwnerId = Guid.Empty;
            var ownedPersistedItem = persistedItem as IOwnedObject;
            if (ownedPersistedItem?.Owner != null)
            {
                persistedItemOwnerId = ownedPersistedItem.Owner.ID;
            }
            else
            {
                Log.Warn(Format.AsInvariant($"Item {persistedItem.ID} was retrieved from the database with no owner when updating."));
            }

            if (!persistedItemOwnerId.Equals(ownedItem.Owner.ID))
            {
                if (!SecurityFilter.AllowChangeOwner(persistedItem))
                {
                    throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_owner_change_forbidden);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Assumes persistedItem still holds the old owner, because the cast and Owner.ID are read
        /// before the update is applied.
        /// </summary>
        private void LogOwnershipChange(T persistedItem, Guid newOwnerId)
        {
            // Security is turned off so both user records can be read whatever the caller's
            // rights. A user that is not found is logged as an empty name rather than failing.
            using (Privileges.DisableSecurity())
            {
                var oldOwner = RepositoryFactory.GetModelRepository<User>().Get(((IOwnedObject)persistedItem).Owner.ID);
                var newOwner = RepositoryFactory.GetModelRepository<User>().Get(newOwnerId);
                AuditLog.Info(new AuditLogData(AuditLogData.UserAction.Update, UserContext, persistedItem.ID), () => string.Format(CultureInfo.InvariantCulture, "Owner changed from {0} to {1}", oldOwner != null ? oldOwner.UserName() : string.Empty, newOwner != null ? newOwner.UserName() : string.Empty));
            }
        }

        /// <summary>
        /// Holds one distinct item with the number of times it occurs. It starts at 1, and Count is
        /// internally settable so counting code in this assembly can raise it for repeats.
        /// </summary>
        [DataContract]
        public class ObjectCount<TClass>
        {
            [DataMember(Name = "item")]
            public TClass Item { get; private set; }
            [DataMember(Name = "count")]
            public int Count { get; internal set; }

            public ObjectCount(TClass obj)
            {
                Item = obj;
                Count = 1;
            }
        }

        /// <summary>
        /// Holds the distinct referenced objects with counts, plus the IDs added to and removed
        /// from the list. Refs stays null when the constructor gets no list, while Added and
        /// Removed always start empty.
        /// </summary>
        [DataContract]
        public class RefListObject
        {
            [DataMember(Name = "refs")]
            public List<ObjectCount<IRepositoryObject>> Refs { get; private set; }
            [DataMember(Name = "removed")]
            public List<Guid> Removed { get; set; }
            [DataMember(Name = "added")]
            public List<Guid> Added { get; set; }

            public RefListObject(List<ObjectCount<IRepositoryObject>> obj = null)
            {
                Refs = obj;
                Removed = new List<Guid>();
                Added = new List<Guid>();
            }
        }

        /// <summary>
        /// Same shape as RefListObject for child objects. The DataMember names give the serialized
        /// keys "children", "removed" and "added".
        /// </summary>
        [DataContract]
        public class ChildListObject
        {
            [DataMember(Name = "children")]
            public List<ObjectCount<IRepositoryObject>> Children { get; private set; }
            [DataMember(Name = "removed")]
            public List<Guid> Removed { get; set; }
            [DataMember(Name = "added")]
            public List<Guid> Added { get; set; }

            public ChildListObject(List<ObjectCount<IRepositoryObject>> obj = null)
            {
                Children = obj;
                Removed = new List<Guid>();
                Added = new List<Guid>();
            }
        }

        /// <summary>
        /// Counts how often one string value occurs, starting at 1, the same way ObjectCount counts
        /// objects.
        /// </summary>
        [DataContract]
        public class ValueCount
        {
            [DataMember(Name = "value")]
            public string Value { get; private set; }
            [DataMember(Name = "count")]
            public int Count { get; internal set; }

            public ValueCount(string value)
            {
                Value = value;
                Count = 1;
            }
        }

        [DataContract]
        public class CustomPropertyListObject
        {
            [DataMember(Name = "values")]
            public List<ValueCount> Values { get; private set; }
            [DataMember(Name = "removed")]
            public List<string> Removed { get; set; }
            [DataMember(Name = "added")]
            public List<string> Added { get; set; }

            public CustomPropertyListObject(List<ValueCount> value = null)
            {
                Values = value;
                Removed = new List<string>();
                Added = new List<string>();
            }
        }
        
        /// <summary>
        /// Used for newly created items. Each item is wrapped in a pair and sent with action "Add"
        /// to every child-relation repository that resolves. Relations whose repository is null are
        /// skipped.
        /// </summary>
        protected void UpdateByChildRelations(IEnumerable<IRepositoryObject> items)
        {
            ModelRegistry.LookupChildRelations(typeof(T))
                .Select(relation => RepositoryFactory.GetModelRepository(relation.RelatedToType))
                .Where(repo => repo != null)
                .ToList()
                .ForEach(x => x.UpdateBy(typeof(T), items.Select(item => new RepositoryObjectPair(item)), "Add"));
        }

        /// <summary>
        /// Same fan-out as above, but the caller supplies the pairs, which may carry persisted
        /// versions, and the action type.
        /// </summary>
        protected void UpdateByChildRelations(IEnumerable<RepositoryObjectPair> itemPairs, string actionType)
        {
            ModelRegistry.LookupChildRelations(typeof(T))
                .Select(relation => RepositoryFactory.GetModelRepository(relation.RelatedToType))
                .Where(repo => repo != null)
                .ToList()
                .ForEach(x => x.UpdateBy(typeof(T), itemPairs, actionType));
        }

        /// <summary>
        /// A null related type is reported as a validation failure on a fresh T. The sync runs with
        /// security off, so child records follow the parent even where the caller lacks direct
        /// rights.
        /// </summary>
        public override void UpdateBy(Type relatedType, IEnumerable<RepositoryObjectPair> itemPairs, string actionType)
        {
            if (relatedType == null)
            {
                throw new ValidationFailedException(new BrokenRule(new T(), () => QRS.repository_core_repository_common_modelrepository_add_update_child_property_name_missing));
            }

            using (Privileges.DisableSecurity())
            {
                ExecuteUpdateBy(relatedType, itemPairs, actionType);
            }
        }

        /// <summary>
        /// Works out which T rows derived from each source item must be added, updated or deleted,
        /// then applies all of them in one transaction. Example with action "Update": the persisted
        /// source yields IDs {A,B} and the new source yields {B,C}. C is added, B is updated and A
        /// is deleted.
        /// </summary>
        protected void ExecuteUpdateBy(Type relatedType, IEnumerable<RepositoryObjectPair> itemPairs,
            string actionType)
        {
            var itemsToAdd = new List<T>();
            var itemsToUpdate = new List<T>();
            var itemIdsToDelete = new List<Guid>();
            List<T> itemsRelated;
            // Reads from the internal relation between relatedType and T whether T is held as a
            // single related object.
            var isSingle = ModelRegistry
                .LookupRelations(relatedType, ModelRelationDirection.Isotropic, ModelRelationKind.Internal,
                    ModelRelationPlurality.Isotropic, ModelRelationOptionality.Isotropic)
                .FirstOrDefault(rel => rel.RelatedToType == typeof(T)).IsSingle;

            // Finds the property of T whose type is exactly relatedType, used to point each
            // related item back at its source. It is null if there is none, and SingleOrDefault
            // throws if there are several.
            var navProperty = typeof(T).GetProperties().SingleOrDefault(prop => prop.PropertyType == relatedType);

            try
            {
                foreach (var entry in itemPairs)
                {
                    var sourceItem = entry.Item;
                    var persistedSourceItem = entry.PersistedItem;

                    itemsRelated = _collector.FindBySourceObject(relatedType, sourceItem).ToList();

                    if (itemsRelated.Count > 0)
                    {
                        // In a single relation, the related item takes the source's ID unless it
                        // already has an internal identity, so the pair share one key.
                        if (isSingle)
                        {
                            if (!itemsRelated.First().IdentifiedInternally)
                            {
                                itemsRelated.First().Identify();
                                itemsRelated.First().ID = sourceItem.ID;
                            }

                            navProperty?.SetValue(itemsRelated.First(), sourceItem);
                        }
                        else if (navProperty != null)
                        {
                            itemsRelated.ForEach(item => navProperty.SetValue(item, sourceItem));
                        }

                        // Related items take the source's modified date so both sides carry the
                        // same timestamp.
                        itemsRelated.ForEach(item => item.ModifiedDate = sourceItem.ModifiedDate);
                    }

                    var existingRelatedItemIds = new List<Guid>();

                    // Without a persisted version, nothing existed before. Every related item is
                    // then new and nothing is deleted.
                    if (persistedSourceItem != null)
                    {
                        existingRelatedItemIds =
                            _collector.FindBySourceObject(relatedType, persistedSourceItem)
                                .Select(x => x.ID)
                                .ToList();
                    }

                    foreach (var relatedItem in itemsRelated)
                    {
                        // "Add" sends every related item to insert without checking existing IDs.
                        // Any other action splits items by whether their ID already existed.
                        if (actionType == "Add")
                        {
                            itemsToAdd.Add(relatedItem);
                        }
                        else
                        {
                            if (!existingRelatedItemIds.Contains(relatedItem.ID))
                            {
                                itemsToAdd.Add(relatedItem);
                            }
                            else
                            {
                                itemsToUpdate.Add(relatedItem);
                            }
                        }
                    }

                    // IDs that existed on the persisted source but are no longer produced by the
                    // new source are queued for deletion.
                    itemIdsToDelete.AddRange(existingRelatedItemIds.Except(itemsRelated.Select(item => item.ID)));
                }

                try
                {
                    // Adds run first, then updates, then deletes, all in a single transaction, so
                    // a failure in any step rolls back the whole set.
                    TransactionUtility.RunInTransaction(() =>
                    {
                        AddMany(itemsToAdd);
                        itemsToUpdate.ForEach(item => Update(item));
                        DeleteMany(itemIdsToDelete);

                    });
                }
                catch (PersistenceFailedException pe)
                {
                    throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_update_failed, pe);
                }
                catch (Exception e)
                {
                    Log.Error("Unexpected error in ExecuteUpdateBy (2)", e);
                    throw;
                }
            }
            catch (Exception e) when (e.IsNot<BackendException>())
            {
                Log.Error("Unexpected error in ExecuteUpdateBy (1)", e);
                throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_update_failed, e);
            }
        }
    }
}
