using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using EntityFramework.Extensions;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Validation;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.Localization;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Repository.Common
{
  /// <summary>
  ///   Base class for all repositories operating on the System model.
  /// </summary>
  /// <typeparam name="T">A repository specialization.</typeparam>
  public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>
    where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
  {
    /// <summary>
    ///   Execute post-processing after adding model objects.
    /// </summary>
    /// <param name="ids">Identifiers of the added objects.</param>
    /// <param name="items">The added items.</param>
    /// <param name="appendPrivileges">Option to allow empty privileges. Effects the returned object.</param>
    /// <param name="privilegesFilter">Privilege bit filter for objects to return. Invalidates trailing values in single mode.</param>
    /// <returns>Objects related to the model objects collected in post-processing.</returns>
    protected virtual IEnumerable<T> PostAddMany(IEnumerable<Guid> ids, IEnumerable<T> items, bool appendPrivileges, long privilegesFilter)
    {
      return items;
    }

    /// <summary>
    ///   Overridable for post-processing. Executed independent of transaction being successful or not.
    /// </summary>
    /// <param name="result">The repository obect.</param>
    protected virtual void AddFinally(T result) { }

    protected virtual T PreAddValidation(T item)
    {
      return item;
    }

    /// <summary>
    ///   Preview process if adding an item is permitted.
    /// </summary>
    /// <param name="item">Item having privileges checked.</param>
    /// <returns>True, if create permission is granted.</returns>
    public bool PreviewCreatePrivilege(T item)
    {
      if (item == null)
      {
        throw new ValidationFailedException(new IBrokenRule[]
        {
          new BrokenRule(Activator.CreateInstance<T>(), () => QRS.repository_core_repository_common_modelrepository_identify_item_is_null)
        });
      }

      if (item is IOwnedObject ownedItem)
      {
        var currentUser = UserContext.CurrentUser();
        if (currentUser.IsAnonymous())
        {
          return false;
        }

        ownedItem.Owner = currentUser;
      }

      return SecurityFilter.PreviewCreatePrivilege(item);
    }

    /// <summary>
    ///   Preview assigning privileges from an item's owner.
    /// </summary>
    /// <param name="item">Item having assigned privileges filtered.</param>
    /// <param name="privilegesFilter">Privilege bit filter.</param>
    /// <returns>List of privilege strings or empty list if none.</returns>
    public List<string> PreviewPrivileges(T item, long privilegesFilter = uint.MaxValue)
    {
      if (item == null)
      {
        throw new ValidationFailedException(new IBrokenRule[]
        {
          new BrokenRule(Activator.CreateInstance<T>(), () => QRS.repository_core_repository_common_modelrepository_identify_item_is_null)
        });
      }

      if (item is IOwnedObject ownedItem && ownedItem.Owner == null)
      {
        ownedItem.Owner = UserContext.CurrentUser();
      }

      return SecurityFilter.PreviewPrivileges(item, privilegesFilter);
    }

    /// <summary>
    ///   Update a repository object in the persistence layer.
    /// </summary>
    /// <param name="item">The item to update.</param>
    /// <param name="appendPrivileges">Option to allow empty privileges. Effects the returned object.</param>
    /// <param name="privilegesFilter">Privilege bit filter for objects to return. Invalidates trailing values in single mode.</param>
    /// <returns>The bfore updated item.</returns>
    public T Update(T item, bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      // Yields null when the single item is dropped by PreUpdateMany.
      return UpdateMany(new[] {item}, appendPrivileges, privilegesFilter).FirstOrDefault();
    }

    /// <inheritdoc />
    public override IEnumerable<IRepositoryObject> UpdateManyBy(IEnumerable<IRepositoryObject> items, bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      return UpdateMany(items.Cast<T>(), appendPrivileges, privilegesFilter);
    }

    /// <summary>
    ///   Update a collection of repository objects in the persistence layer.
    /// </summary>
    /// <param name="items">The items to update.</param>
    /// <param name="appendPrivileges">Option to allow empty privileges. Effects the returned object.</param>
    /// <param name="privilegesFilter">Privilege bit filter for objects to return. Invalidates trailing values in single mode.</param>
    /// <returns>The bfore updated items.</returns>
    public IEnumerable<T> UpdateMany(IEnumerable<T> items, bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      // An empty input returns before any validation or transaction is started.
      if (!items.Any())
      {
        return new List<T>();
      }

      var itemPairs = new List<RepositoryObjectPair<T>>();

      foreach (var item in items)
      {
        var hasNewOwner = false;

        // An empty ID cannot address a stored record, so it is rejected before any lookup.
        if (item.ID == Guid.Empty)
        {
          throw new ValidationFailedException(new IBrokenRule[]
          {
            new BrokenRule(item, () => QRS.repository_core_repository_common_modelrepository_update_id_zero)
          });
        }

        // Fetch stored instance.
        var persistedItem = Get(item.ID, false);

        // Navigational properties are copied from the stored instance only in single-node mode,
        // where they are needed for logging.
        if(NodeConfig.SingleNodeOnly.Value)
      {
          // Copy references for logging
          item.CopyNavigationalProperties(persistedItem);
      }

        // See if it has an owner property
        if (item is IOwnedObject ownedItem)
        {
        // An update that omits the owner keeps the stored owner, so leaving out the field never
        // clears ownership.
        if (ownedItem.Owner == null)
        {
          var persistedItemOwned = persistedItem as IOwnedObject;
          if (persistedItemOwned != null)
          {
            ownedItem.Owner = persistedItemOwned.Owner;
          }
          else
          {
            // An item whose type is owned while the stored instance is not means the stored record
            // does not match the model type.
            throw BackendException.InternalServerError(() => QRS.repository_core_repository_common_modelrepository_update_failed, null);
          }
        }
        }

        // Validate and handle conflicts
        IEnumerable<IBrokenRule> brokenRules;
        if (!_validator.ValidatePersistence(item, ValidatorPersistenceOperation.Update, out brokenRules))
        {
          throw new ValidationFailedException(brokenRules);
        }

        if (item is IOwnedObject ownedItem2)
        {
          // Must run after the owner has been filled in from the stored item, otherwise a missing
          // owner would be read as an ownership change.
          hasNewOwner = CheckOwnershipChange(persistedItem, ownedItem2);
        }

        CheckConflicts(persistedItem, item);

        // Creation date always comes from the stored record, so a client cannot rewrite it through
        // an update.
        item.CreatedDate = persistedItem.CreatedDate;
        // Compares the security-related entities in order; any difference, including a different
        // order, marks the item as affecting access so that rights get re-evaluated.
        var propertiesMatch = item.GetSecurityRelatedEntities().SequenceEqual(persistedItem.GetSecurityRelatedEntities());

        if (!propertiesMatch)
        {
          item.ImpactSecurityAccess = true;
        }

        if (hasNewOwner)
        {
          LogOwnershipChange(persistedItem, ((IOwnedObject)item).Owner.ID);
        }

        itemPairs.Add(new RepositoryObjectPair<T>(item, persistedItem));
      }

      IList<T> result = new List<T>();

      // PreUpdateMany may replace or trim the pair list through ref; returning false skips
      // persistence, and the method then returns no items.
      if (PreUpdateMany(ref itemPairs))
      {
        PrepareVirtualProperties();
        result = ExecuteUpdateMany(itemPairs)
          .Select(SetVirtualProperties)
          .ToList();
      }

      // Runs even when PreUpdateMany returned false; result is then empty, so no references are
      // refreshed.
      UpdateModifiedReferencedObjects(itemPairs, ref result);

      var list = new List<T>();
      var processedItems = PostUpdateMany(result);
      foreach (var item in processedItems)
      {
        T baseItem;
        try
        {
          // Items the caller can no longer read after the update, such as after handing ownership
          // to someone else, are still returned, with privileges cleared rather than the whole
          // call failing.
          baseItem = SecurityFilter.FilterSingle(item, appendPrivileges, privilegesFilter);
        }
        catch (Exception e) when (e is SecurityException || e is EntityNotFoundException)
        {
          baseItem = ClearPrivileges(item, appendPrivileges);
        }

        list.Add(PostGet(baseItem));
      }

      return list;
    }

    private void UpdateModifiedReferencedObjects(List<RepositoryObjectPair<T>> itemPairs, ref IList<T> updatedItems)
    {
      var modelRelations = ModelRegistry
        .LookupRelations(typeof(T), ModelRelationDirection.Forward,  ModelRelationKind.Standard, ModelRelationPlurality.Single,  ModelRelationOptionality.Mandatory)
        .ToList();

      // Pairs are matched by index, so this assumes updatedItems keeps the same order and count as
      // itemPairs; an override of PreUpdateMany, ExecuteUpdateMany or PostUpdateMany that reorders
      // or drops entries would pair an item with another item's stored state.
      for (var i = 0; i < updatedItems.Count; i++)
      {
        foreach (var relation in modelRelations)
        {
          var relatedObject = (IPersistableObject) relation.Follow(updatedItems[i]);
          if (relatedObject == null)
          {
            continue;
          }

          // A mandatory single forward reference that still points to the same ID as before the
          // update is left alone; only references that changed are reloaded.
          var relatedPersistedBefore = (IPersistableObject) relation.Follow(itemPairs[i].PersistedItem);
          if (relatedPersistedBefore != null && relatedObject.ID == relatedPersistedBefore.ID)
          {
            continue;
          }

          var propertyInfo = PropertyInfoCache.GetProperty(updatedItems[i].GetType(), relation.RelatedByPropertyName);
          if (propertyInfo == null)
          {
            continue;
          }

          dynamic relatedType = RepositoryFactory.GetModelRepository(relation.RelatedToType);
          if (relatedType == null)
          {
            continue;
          }

          try
          {
            // The related object is loaded with security disabled so the returned item carries the
            // full referenced object even when the caller could not read it directly.
            using (Privileges.DisableSecurity())
            {
              // Replaces the reference held by the update request with the stored instance; any
              // failure here leaves the reference as it was sent, and the update itself has
              // already been committed at this point.
              propertyInfo.SetValue(updatedItems[i], relatedType.Get(relatedObject.ID), null);
            }
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    ///   Clear privileges from an item when filtering fails.
    /// </summary>
    /// <param name="item">Item to have priviliges cleared, if any.</param>
    /// <param name="appendPrivileges">Option to allow clearing privileges.</param>
    /// <returns>The item having privileges cleared.</returns>
    private static T ClearPrivileges(T item, bool appendPrivileges)
    {
      if (item is AbstractRepositoryRootObject asRoot)
      {
        // With appendPrivileges the caller gets an empty privilege list instead of null, so a
        // missing list and "no privileges" stay distinguishable.
        asRoot.Privileges = appendPrivileges ? new string[]
        {
        } : null;
      }
      else
      {
        throw new TypeConversionException("Trying to append privileges to non root entity.");
      }

      return item;
    }

    /// <summary>
    ///   Handle persistence process of items.
    /// </summary>
    /// <param name="itemPairs">Represents the updated objects and the original persisted objects.</param>
    /// <returns>Updated objects.</returns>
    protected virtual IEnumerable<T> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<T>> itemPairs)
    {
      try
      {
        TransactionUtility.RunInTransaction(() =>
        {
          // The real user is used rather than an impersonated one, so the modifying user stays
          // traceable.
          var currentUsername = UserContext.CurrentRealUser().UserName();
          foreach (var item in itemPairs)
          {
            // Every pair is checked before anything is queued; one forbidden item throws inside
            // the transaction, so none of the batch is written.
            if (SecurityFilter.AllowUpdate(item.Item, item.PersistedItem))
            {
              item.Item.CreatedDate = item.PersistedItem.CreatedDate;
              item.Item.ModifyUserName(currentUsername);
            }
            else
            {
              throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden, null);
            }
          }

          // Child relations are handled in the same transaction as the parent update, so both are
          // committed or rolled back together.
          UpdateByChildRelations(
            itemPairs
            .Select(pair => new RepositoryObjectPair(pair.Item, pair.PersistedItem))
            .ToList(),
            nameof(Update)
          );

          // Queue for DB transaction.
          TransactionUtility.QueueUpdateMany(itemPairs.Select(item => item.ToPersistableObjectPair()));
        });
      }
      catch (PersistenceFailedException e)
      {
        // Wraps the persistence failure in an update-specific message while keeping the original
        // as the inner exception.
        throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_update_failed, e, null);
      }
      catch (Exception e)
      {
        Log.Error("Unexpected error in ExecuteUpdate", e);
        throw;
      }

      return itemPairs.Select(itemPair => itemPair.Item);
    }

    /// <inheritdoc />
    public IEnumerable<T> UpdateMany(Expression<Func<T, bool>> expression, List<PropertyChange> propertyChanges,
      bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      var persistedItems = GetAll(expression, appendPrivileges, privilegesFilter);
      return UpdateMany(persistedItems, propertyChanges, appendPrivileges, privilegesFilter);
    }

    /// <inheritdoc />
    public IEnumerable<T> UpdateMany(IEnumerable<T> persistedItems, List<PropertyChange> propertyChanges,
      bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      if (!persistedItems.Any())
      {
        return persistedItems;
      }

      // Update the username, also add it as the specific user name
      if (propertyChanges.All(x => x.Property.Name != nameof(IPersistableObject.ModifiedByUserName)))
      {
        propertyChanges.Add(new PropertyChange(PropertyInfoCache.ModifiedByUserNameProperty(typeof(T)), UserContext.CurrentRealUser().UserName()));
      }

      // If any changed property is security-relevant, every item in the batch is marked as
      // affecting access.
      var hasSecurityChanges = ModelRegistry.GetSecurityAccessiblePropertyNames(typeof(T))
        .Any(p => propertyChanges.Any(c => c.Property.Name == p));

      var itemPairs = new List<RepositoryObjectPair<T>>();
      foreach (var item in persistedItems)
      {
        // Validate and handle conflicts
        if (!_validator.ValidatePersistence(item, ValidatorPersistenceOperation.Update, out var brokenRules))
        {
          throw new ValidationFailedException(brokenRules);
        }

        T newObject;
        // Outside single-node mode the stored instance is changed in place, so the new and stored
        // halves of each pair are the same object.
        if (NodeConfig.SingleNodeOnly.Value)
        {
          // Copy references for logging
          newObject = item.GetCopy();
          newObject.CopyNavigationalProperties(item);
        }
        else
        {
          newObject = item;
        }

        newObject.ImpactSecurityAccess = hasSecurityChanges;

        // Set the property changes directly
        foreach (var change in propertyChanges)
        {
          change.Property.SetValue(newObject, change.ChangeToValue);
        }

        itemPairs.Add(new RepositoryObjectPair<T>(newObject, item));
      }

      // Only the listed property changes are queued, not whole objects; items that carry other
      // modified values therefore keep their stored values for them.
      var result = PreUpdateMany(ref itemPairs) ? ExecuteUpdateMany(itemPairs, propertyChanges) : itemPairs.Select(pair => pair.Item);

      PrepareVirtualProperties();

      var processedItems = PostUpdateMany(result.Select(SetVirtualProperties));

      return processedItems;
    }

    /// <summary>
    ///   Execute pre-processing before updating a collection of items.
    /// </summary>
    /// <param name="itemPairs">Represents the updated objects and the original persisted objects.</param>
    /// <returns>Returns true to allow processing or false to skip update operation.</returns>
    protected virtual bool PreUpdateMany(ref List<RepositoryObjectPair<T>> itemPairs)
    {
      return true;
    }

    /// <summary>
    ///   Execute post-processing after updating a collection of items.
    /// </summary>
    /// <param name="items">The updated items.</param>
    /// <returns>Objects related to the model objects collected in post-processing.</returns>
    protected virtual IEnumerable<T> PostUpdateMany(IEnumerable<T> items)
    {
      return items;
    }

    /// <summary>
    ///   Handle persistence process of items directly, i.e. using dynammic update using property changes rather than overwriting all properties as specified in items.
    /// </summary>
    /// <param name="itemPairs">Represents the updated objects and the original persisted objects.</param>
    /// <param name="propertyChanges">Optional list of changes that will be applied to attributes on given items. Needed when items contain modified objects not to be modified.</param>
    /// <returns>Updated objects.</returns>
    protected virtual IEnumerable<T> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<T>> itemPairs, List<PropertyChange> propertyChanges)
    {
      try
      {
        TransactionUtility.RunInTransaction(() =>
        {
          foreach (var item in itemPairs)
          {
            if (!SecurityFilter.AllowUpdate(item.Item, item.PersistedItem))
            {
              throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden, null);
            }
          }

          // Queue for DB transaction.
          TransactionUtility.QueueUpdateMany(itemPairs.Select(x => x.Item), propertyChanges);
        });
      }
      catch (PersistenceFailedException e)
      {
        throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_update_failed, e, null);
      }
      catch (Exception e)
      {
        Log.Error("Unexpected error in ExecuteUpdateMany", e);
        throw;
      }

      return itemPairs.Select(x => x.Item);
    }

    /// <summary>
    ///   Executes deletion of path objects.
    /// </summary>
    /// <param name="relatedType">Type denoting the source property name.</param>
    /// <param name="items">The path objects to delete.</param>
    public override void DeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> items)
    {
      if (relatedType == null)
      {
        throw new ValidationFailedException(new IBrokenRule[]
        {
          new BrokenRule(Activator.CreateInstance<T>(), () => QRS.repository_core_repository_common_modelrepository_deleteby_property_name_missing)
        });
      }

      // The whole batch is rejected if any item has an empty ID, before any lookup is done.
      if (items.Any(item => item.ID == Guid.Empty))
      {
        throw new ValidationFailedException(new IBrokenRule[]
        {
          new BrokenRule(Activator.CreateInstance<T>(), () => QRS.repository_core_repository_common_modelrepository_deleteby_id_missing)
        });
      }

      ExecuteDeleteManyBy(relatedType, items);
    }

    /// <summary>
    /// Executes the deletion of items.
    /// </summary>
    /// <param name="relatedType">Type denoting the source property name.</param>
    /// <param name="sourceItems">Items to delete.</param>
    protected virtual void ExecuteDeleteManyBy(Type relatedType, IEnumerable<IRepositoryObject> sourceItems)
    {
      var items = new List<T>();
      foreach (var sourceItem in sourceItems)
      {
        try
        {
          // Items belonging to all source objects are collected before the transaction starts, so
          // a failed lookup deletes nothing. Backend exceptions pass through unchanged; anything
          // else becomes a persistence failure.
          items.AddRange(_collector.FindBySourceObject(relatedType, sourceItem));
        }
        catch (Exception e) when (e.IsNot<BackendException>())
        {
          Log.Error("Unexpected error in ExecuteDeleteBy (1)", e);
          throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_deleteby_find_failed, e, null);
        }
      }

      try
      {
        // All collected items are deleted in one transaction.
        TransactionUtility.RunInTransaction(() => { DeleteMany(items); });
      }
      catch (PersistenceFailedException e)
      {
        throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_deleteby_failed, e, null);
      }
      catch (Exception e)
      {
        Log.Error("Unexpected error in ExecuteDeleteBy (2)", e);
        throw;
      }
    }
  }
}
