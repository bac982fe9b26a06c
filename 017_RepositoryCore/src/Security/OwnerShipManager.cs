/*
 * Finds and reassigns the objects that users own. At construction it collects from the model
 * registry every type with a multi-valued outgoing association from User through a property named
 * Owner. Both public methods walk that list, get a dynamic repository per type, load all its
 * objects and filter them in memory by owner ID. Ownership transfer updates each type in one
 * batch, processes AppObject and AppDataSegment after every other type, and skips those objects
 * already found in the current transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Repository.Core.Repository;
using Repository.Core.Repository.Common;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.Logging;

namespace Repository.Core.Security
{
  internal class OwnerShipManager : IOwnerShipManager
  {
    private readonly IRepositoryFactoryFacade _repositoryFactory;
    private readonly ITransactionUtility _transactionUtility;
    private readonly List<Type> _relatedTypes;
    private IQSLog _userSyncLog;

    public OwnerShipManager(IRepositoryFactoryFacade repositoryFactory, ITransactionUtility transactionUtility, IQSLogManager logManager)
    {
      _repositoryFactory = repositoryFactory;
      _transactionUtility = transactionUtility;
      _userSyncLog = logManager.GetLogger(Facility.UserSync, typeof(UserRepository));
      // Only relations whose RelatedByPropertyName is exactly "Owner" count, so types owned
      // through other properties are never looked up or transferred.
      _relatedTypes = ModelRegistry
        .LookupRelations(typeof(User), ModelRelationDirection.Outgoing, ModelRelationKind.Association, ModelRelationPlurality.Multi)
        .Where(relation => relation.RelatedByPropertyName == "Owner").Select(relation => relation.Type).ToList();
    }

    /// <summary>
    /// Loads every object through GetAll with a null first argument and filters in memory, dropping
    /// objects with no owner. Each item is cast to IOwnedObject, so a repository returning objects
    /// that do not implement it throws InvalidCastException during enumeration.
    /// </summary>
    private static IEnumerable<IRepositoryObject> GetAllByOwners(dynamic repo, IList<Guid> userIDs, bool appendPrivileges = false, long privilegesFilter = uint.MaxValue)
    {
      return ((IEnumerable<IRepositoryObject>)repo.GetAll(null, appendPrivileges, privilegesFilter)).Where((x) => ((IOwnedObject)x).Owner != null && userIDs.Contains(((IOwnedObject)x).Owner.ID));
    }

    /// <summary>
    /// Lazy iterator: nothing is queried until the result is enumerated, then each related type is
    /// queried in turn and types with no repository are skipped.
    /// </summary>
    public IEnumerable<IRepositoryObject> GetOwnedObjects(User owner, bool appendPrivileges)
    {
      foreach (var relatedType in _relatedTypes)
      {
        dynamic repo = _repositoryFactory.GetModelRepository(relatedType);
        if (repo != null)
        {
          foreach (IRepositoryObject modelItem in GetAllByOwners(repo, new List<Guid> { owner.ID}, appendPrivileges))
          {
            yield return modelItem;
          }
        }
      }
    }

    public void TransferOwnership(IEnumerable<User> oldOwners, User newOwner)
    {
      bool processAppObjects = false;
      bool processAppDataSegments = false;

      // The old owner IDs are materialized once and reused for every related type.
      List<Guid> oldOwnerIds = oldOwners.Select(x => x.ID).ToList();

      var sw = new Stopwatch();
      sw.Start();
      _userSyncLog.Info(() => "Transfer of ownership begins.");

      foreach (var relatedType in _relatedTypes)
      {
        // AppObject and AppDataSegment are only flagged here, so they are changed after all other
        // types wherever they sit in the list.
        if (relatedType == typeof(AppObject))
        {
          processAppObjects = true;
        }
        else if (relatedType == typeof(AppDataSegment))
        {
          processAppDataSegments = true;
        }
        else
        {
          ChangeOwner(relatedType, oldOwnerIds, newOwner);
        }
      }

      // Process AppObject and data segment last since these objects might currently be locked by users that will get there ownership switched,
      // and therefore we need to commit the transaction first.
      if (processAppObjects)
      {
        ChangeOwner(typeof(AppObject), oldOwnerIds, newOwner);
      }

      if (processAppDataSegments)
      {
        ChangeOwner(typeof(AppDataSegment), oldOwnerIds, newOwner);
      }
    
      sw.Stop();

      _userSyncLog.Info(() => "Transfer of ownership completed. Total time: "+sw.Elapsed);
    }

    private void ChangeOwner(Type relatedType, IList<Guid> oldOwnerIds, User newOwner)
    {
      dynamic repository = _repositoryFactory.GetModelRepository(relatedType);
      if (repository != null)
      {
        // Declared dynamic, so the foreach cast to IRepositoryObject is checked per item at
        // runtime.
        dynamic allModels = GetAllByOwners(repository, oldOwnerIds);
        var objectsToUpdate = new List<IRepositoryObject>();
        foreach (IRepositoryObject objectToUpdate in allModels)
        {
          if (relatedType == typeof(AppObject))
          {
            var app = objectToUpdate as AppObject;
            // An app already tracked in the active transaction keeps its old owner and is left out
            // of the batch.
            if (app != null && _transactionUtility.IsInTransaction && _transactionUtility.FindItem<AppObject>(app.ID) != null)
            {
              continue;
            }
          }
          else if (relatedType == typeof(AppDataSegment))
          {
            var segment = objectToUpdate as AppDataSegment;
            if (segment != null && _transactionUtility.IsInTransaction && _transactionUtility.FindItem<AppDataSegment>(segment.ID) != null)
            {
              continue;
            }
          }

          (objectToUpdate as IOwnedObject).Owner = newOwner;
          objectsToUpdate.Add(objectToUpdate);
        }

        // No repository call is made when nothing matched, for example when every owned app was in
        // the transaction.
        if (objectsToUpdate.Any())
        {
          // All changed objects of this type go to the repository in a single UpdateManyBy call,
          // bound at runtime.
          repository.UpdateManyBy(objectsToUpdate);
        }
      }
    }
  }
}
