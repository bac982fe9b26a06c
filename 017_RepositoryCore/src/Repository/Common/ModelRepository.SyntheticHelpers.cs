/*
 * Helpers for the repository's change handling. One re-reads entities by their IDs. Two keep
 * tallies in caller-owned lists, where a repeat increments an existing entry instead of adding a
 * new one. Two turn a synthetic property, whose value holds dynamic items named "added" or
 * "removed", into fresh lists of added and removed entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.Localization;

using Garvovex.RulesEngine.Interfaces;

namespace Repository.Core.Repository.Common
{
  public partial class ModelRepository<T> : AbstractModelRepository,
      IModelRepository<T>,
      IModelRepository
    where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
  {
    private IEnumerable<T> RefreshReturnedEntities(IEnumerable<T> foundEntities)
    {
      // Materialized once so the query predicate does not re-enumerate foundEntities for every
      // candidate.
      var itemIDs = foundEntities.Select(x => x.ID).ToList();
      return this.Repository.Find<T>(x => itemIDs.Contains(x.ID));
    }

    private void AddCount(IRepositoryObject objToAdd, List<ObjectCount<IRepositoryObject>> objList)
    {
      // Matching is by ID, not by reference. For example, tallying objects with IDs A, B, A yields
      // two entries, and A's count is incremented once.
      var find = objList.Find(x => x.Item.ID == objToAdd.ID);
      if (find == null)
      {
        objList.Add(new ObjectCount<IRepositoryObject>(objToAdd));
      }
      else
      {
        find.Count++;
      }
    }

    private void AddCustomPropertyValue(string valueToAdd, List<ValueCount> customPropertyValueList)
    {
      // String == compares ordinally and case-sensitively, so "x" and "X" get separate entries.
      var find = customPropertyValueList.Find(x => x.Value == valueToAdd);
      if (find == null)
      {
        customPropertyValueList.Add(new ValueCount(valueToAdd));
      }
      else
      {
        find.Count++;
      }
    }

    private static RefListObject TranslateToRefListObject(SyntheticProperty syntheticProperty)
    {
      var result = new RefListObject(null);
      var enumerable = syntheticProperty.Value as IEnumerable;
      if (enumerable != null)
      {
        // Items are read through dynamic, so each must expose Name and Value at runtime. Names
        // other than "removed" or "added" are ignored, and a non-enumerable property value yields
        // an empty result.
        foreach (dynamic item in enumerable)
        {
          var itemName = item.Name;
          if (itemName == "removed")
          {
            foreach (var itemRemoved in item.Value)
            {
              // Each element's text must parse as a Guid, otherwise the Guid constructor throws.
              result.Removed.Add(new Guid(itemRemoved.ToString()));
            }
          }
          if (itemName == "added")
          {
            foreach (var itemAdded in item.Value)
            {
              result.Added.Add(new Guid(itemAdded.ToString()));
            }
          }
        }
      }
      return result;
    }

    private static CustomPropertyListObject TranslateToCustomPropertyListObject(SyntheticProperty syntheticProperty)
    {
      var result = new CustomPropertyListObject(null);
      var enumerable = syntheticProperty.Value as IEnumerable;
      if (enumerable != null)
      {
        foreach (dynamic item in enumerable)
        {
          var itemName = item.Name;
          if (itemName == "removed" || itemName == "added")
          {
            // Unlike the GUID variant, a non-enumerable Value is skipped rather than iterated, and
            // entries keep their text form.
            var values = item.Value as IEnumerable;
            if (values != null)
            {
              foreach (var custProperty in values)
              {
                if (itemName == "removed")
                {
                  result.Removed.Add(custProperty.ToString());
                }
                else
                {
                  result.Added.Add(custProperty.ToString());
                }
              }
            }
          }
        }
      }
      return result;
    }
  }
}
