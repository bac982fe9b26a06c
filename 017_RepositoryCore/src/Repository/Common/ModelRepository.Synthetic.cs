/*
 * Merges a list of model objects of one type into a single SyntheticEntity, and applies such an
 * entity back to the items. CreateSynthetic handles each kind of member differently. Plain data
 * members keep a value only while every item agrees. References and owned collections are gathered
 * into per-type lists. Owned single children are merged recursively into child entities. Custom
 * property values are grouped by definition. UpdateFromSynthetic passes the root entity to a
 * recursive overload that records changed and read-only item IDs, gathers every conflict into one
 * ConflictException, and saves the changed items only when there are none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Util;
using Repository.Domain.Validation;
using Repository.Localization;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using Garvovex.Sense.IO;
using Repository.Core.Services;
using Garvovex.Sense.Logging;
using System.IO.Compression;

namespace Repository.Core.Repository.Common
{
    /// <summary>
    /// Repository base class with standard basic repository methods 
    /// for dealing with Generic Model Objects.
    /// 
    /// </summary>
    /// <typeparam name="T">Model Object type</typeparam>
    public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>
        where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        // Add custom properties
        private void AddCustomPropertiesToSynthetic(SyntheticEntity syntheticEntity, Type itemType, List<IList<CustomPropertyValue>> customProperties)
        {
            // Loads every definition whose ObjectTypes lists the item type's short name; these
            // only drive the null placeholders added at the end, and ToList runs the query once.
            IEnumerable<CustomPropertyDefinition> customPropDefs = RepositoryFactory
                .GetModelRepository<CustomPropertyDefinition>()
                .GetAll()
                .Where(x => x.ObjectTypes.Contains(itemType.Name)).ToList();

            // Flattens the per-item value lists and groups them by definition ID, so values for
            // one definition from all items land in one list; two items each holding a value for
            // definition D give D a two-entry list.
            IDictionary<Guid, List<CustomPropertyValue>> customProps = customProperties.SelectMany(x => x)
                .GroupBy(x => x.Definition.ID)
                .ToDictionary(x => x.Key, x => x.ToList());

            foreach (Guid customDefKey in customProps.Keys)
            {
                List<CustomPropertyValue> currentCustomProps = customProps[customDefKey].ToList();

                // Filled by AddCustomPropertyValue from every value of this definition, then
                // wrapped as one property named by the identification char plus the definition ID.
                List<ValueCount> currentCustomPropValues = new List<ValueCount>();

                if (currentCustomProps.Any())
                {
                    foreach (CustomPropertyValue cp in currentCustomProps)
                    {
                        AddCustomPropertyValue(cp.Value, currentCustomPropValues);
                    }

                    SyntheticProperty customProperty = new SyntheticProperty
                    {
                        Name = ModelRegistry.CustomPropertyIdentificationChar + customDefKey,
                        Value = new CustomPropertyListObject(currentCustomPropValues)
                    };
                    syntheticEntity.Properties.Add(customProperty);
                }
            }

            // Definitions that apply to the type but have no value on any item still get a
            // property with a null value, so every applicable definition shows up in the entity.
            foreach (CustomPropertyDefinition customDefItem in customPropDefs)
            {
                if (!customProps.ContainsKey(customDefItem.ID))
                {
                    syntheticEntity.Properties.Add(new SyntheticProperty()
                    {
                        Name = ModelRegistry.CustomPropertyIdentificationChar + customDefItem.ID,
                        Value = null
                    });
                }
            }
        }

        // Create a synthetic representation of a filtered entity
        private SyntheticEntity CreateSynthetic(List<ISchemaPathObject> items, Type itemType, string syntheticEntityName = null)
        {
            // Yields a root entity only when itemType is T; recursive calls for child types get a
            // plain entity.
            SyntheticEntity result = GetSyntheticEntity(items, itemType);
            // Access is the union of the privileges of all root objects in the list with
            // duplicates removed; non-root items and null Privileges add nothing.
            result.Access = items.Where(f => f is AbstractRepositoryRootObject).Cast<AbstractRepositoryRootObject>().Where(f => f.Privileges != null).SelectMany(f => f.Privileges).Distinct().ToList();
            // Null for the root call; for recursive calls it is the parent's property name for
            // this child type.
            result.Name = syntheticEntityName;
            List<IList<CustomPropertyValue>> customProperties = new List<IList<CustomPropertyValue>>();

            // Entities that this model references
            List<ModelRelation> manyToOneRelationships = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.RelatesTo, ModelRelationKind.References, ModelRelationPlurality.Multi).ToList();
            // One empty list per referenced type; ToDictionary throws if two relations share a
            // RelatedToType, and the same holds for the other relation tables below.
            Dictionary<Type, List<ObjectCount<IRepositoryObject>>> entityHierarchyTable = manyToOneRelationships.ToDictionary(x => x.RelatedToType, x => new List<ObjectCount<IRepositoryObject>>());

            // one-to-one references
            List<ModelRelation> oneToOneRelationships = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.RelatesTo, ModelRelationKind.References, ModelRelationPlurality.Single).ToList();
            // Relations whose reference differed between items; they are queued here and dropped
            // from oneToOneRelationships after each item's pass.
            List<ModelRelation> oneToOneExclusions = new List<ModelRelation>();
            // new Guid() is Guid.Empty, which here marks that no reference of this type has been
            // seen yet.
            Dictionary<Type, Guid> oneToOneParentTable = oneToOneRelationships.ToDictionary(x => x.RelatedToType, x => new Guid());

            // owned single children
            List<ModelRelation> oneToManyRelationships = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.RelatesTo, ModelRelationKind.Owns, ModelRelationPlurality.Single).ToList();
            // Owned single children, collected per child type across all items and later merged by
            // a recursive CreateSynthetic call.
            Dictionary<Type, List<ISchemaPathObject>> childHierarchyTable = oneToManyRelationships.ToDictionary(x => x.RelatedToType, x => new List<ISchemaPathObject>());

            // one-to-many
            List<ModelRelation> oneToManyAndManyToManyRelationships = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.RelatesTo, ModelRelationKind.Owns, ModelRelationPlurality.Multi).Where(x=>x.RelatedToType!= typeof(CustomPropertyValue)).ToList();
            // Maps each child type to the public name of the parent property holding it, filled
            // from the first item that has such a child.
            Dictionary<Type, string> oneToManyRelationPropertyTable = new Dictionary<Type, string>();
            // CustomPropertyValue collections are left out of the owned-list relations because
            // they are merged through customProperties and AddCustomPropertiesToSynthetic instead.
            Dictionary<Type, List<ObjectCount<IRepositoryObject>>> childRefListTable = oneToManyAndManyToManyRelationships.ToDictionary(x => x.RelatedToType, x => new List<ObjectCount<IRepositoryObject>>());

            // Find all public properties
            List<PropertyInfo> syncPublicProperties = itemType.GetProperties(BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Instance)
                .Where(property =>
                    // Skip models handled elsewhere
                    !ModelRegistry.IsModelObjectType(property.PropertyType) &&
                    (!property.PropertyType.IsGenericType || !ModelRegistry.IsModelObjectType(property.PropertyType.GetGenericArguments().First()))).Where(property=>property.GetCustomAttributes(typeof(DataMemberAttribute), true).Any()).Where(property =>
                    !property.Name.Equals(ModelRegistry.IDPropertyName) &&
                    !property.Name.Equals(ModelRegistry.SchemaPathPropertyName)).OrderBy(property =>property.Name)
                .ToList();
            // Properties the item loop skips: it starts with Privileges, which feeds Access
            // instead, and grows with every property found to differ between items.
            List<PropertyInfo> syntheticProperties = new List<PropertyInfo>(syncPublicProperties.Where(x => x.Name.Equals("Privileges")));
            // foreach item we check if the property values are the same
            foreach (ISchemaPathObject item in items)
            {
                // Run through all public properties, except for those
                // already added above and handled on their own.
                foreach (PropertyInfo property in syncPublicProperties.Except(syntheticProperties))
                {
                    object value = property.GetValue(item, null);
                    string propertyName = ModelRegistry.LookupPropertyPublicName(itemType, property.Name);
                    // Lookup is by public name, so the first item creates the entry and every
                    // later item compares against it.
                    SyntheticProperty newProperty = result.Properties.Find(x => x.Name == propertyName);
 
                    // If the property has not been added yet, simply add it.                
                    if (newProperty == null)
                    {
                        // Members marked Internal or PlainText never get an entry; because Find
                        // keeps returning null for them, each item reaches this check and skips
                        // them again.
                        if (Attribute.IsDefined(property, typeof(DataMemberAttribute)) && !Attribute.IsDefined(property, typeof(InternalAttribute)) && !Attribute.IsDefined(property, typeof(PlainTextAttribute)))
                            result.Properties.Add(new SyntheticProperty
                            {
                                Name = propertyName, 
                                Value = value
                            });
                    }

                    // If the property has been added, check that it's the same.
                    else
                    {
                        // Example: Name is "x", "x", "y" across three items; the first creates the
                        // entry, the second compares equal, the third sets ValueIsDifferent.
                        newProperty.ValueIsDifferent |= (value == null && newProperty.Value != null) ||
                                                        (value != null && !value.Equals(newProperty.Value));

                        if (newProperty.ValueIsDifferent)
                        {
                            IEnumerable newEnumerableProperty = value as IEnumerable;
                            IEnumerable newEnumerablePropertyExisting = newProperty.Value as IEnumerable;
                            // Equals is reference equality for most collections, so two
                            // collections holding the same elements in the same order are compared
                            // element by element and the difference is cancelled.
                            if (newEnumerableProperty != null && newEnumerablePropertyExisting != null && newEnumerableProperty.Cast<object>().SequenceEqual(newEnumerablePropertyExisting.Cast<object>()))
                                newProperty.ValueIsDifferent = false;
                            else
                            {
                                // A differing value is nulled and the property joins the skip
                                // list; Except reads that list when the next item's loop starts,
                                // so later items no longer compare it.
                                syntheticProperties.Add(property);
                                newProperty.Value = null;
                            }
                        }
                    }
                }

                // Custom-entity specific
                if (itemType == typeof(T) && item is ICustomPropertiesObject customie && customie.CustomProperties != null)
                {
                    // Custom values are gathered only for items of the root type T, so child
                    // entities built by recursion never carry custom properties.
                    customProperties.Add(customie.CustomProperties);
                }
                // Extract owned child items, but put each child type in a separate list with other child items.
                foreach (ModelRelation relation in oneToManyRelationships)
                {
                    // Each owned single child found is added to the list for its type, which later
                    // becomes one merged child entity.
                    ISchemaPathObject childItem = relation.Follow<ISchemaPathObject>(item);
                    if (childItem != null)
                    {
                        childHierarchyTable[relation.RelatedToType].Add(childItem);

                        // The property name is recorded once per child type, from the first item
                        // that has a child of that type.
                        if (!oneToManyRelationPropertyTable.ContainsKey(relation.RelatedToType))
                            oneToManyRelationPropertyTable.Add(relation.RelatedToType,
                                ModelRegistry.LookupPropertyPublicName(itemType, relation.RelatedByPropertyName));
                    }
                }
 
                // Extract references. 
                foreach (ModelRelation relation in oneToOneRelationships)
                {
                    // The cast throws if Follow returns a non-null object that is not an
                    // IPersistableObject.
                    IPersistableObject refTo = (IPersistableObject) relation.Follow(item);

                    // If the optional property is set, then add to the list
                    if (refTo != null)
                    {
                        // Add the same reference to the intermediary update table
                        Type key = relation.RelatedToType;
                        string propertyName = ModelRegistry.LookupPropertyPublicName(itemType, relation.RelatedByPropertyName);
                        // First reference of this type: its ID is remembered and the referenced
                        // object itself becomes the property value.
                        if(oneToOneParentTable[key] == Guid.Empty)
                        {
                            oneToOneParentTable[key] = refTo.ID;
                            result.Properties.Add(new SyntheticProperty { Name = propertyName, Value = refTo });
                        }
                        else if(!refTo.ID.Equals(oneToOneParentTable[key]))
                        {
                            // A different ID marks the property as differing, while its value
                            // stays the first reference; the relation is only queued because the
                            // list is being enumerated.
                            oneToOneExclusions.Add(relation);
                            result.Properties.Find(x => x.Name == propertyName).ValueIsDifferent = true;
                        }
                    }
                }

                // remove the exclusions then clear the exclusion list
                foreach (ModelRelation oneToOneExcludedRelation in oneToOneExclusions)
                {
                    // Removing after the loop keeps the enumeration of oneToOneRelationships
                    // valid; items from the next one on skip a relation already known to differ.
                    oneToOneRelationships.Remove(oneToOneExcludedRelation);
                }
                oneToOneExclusions.Clear();

                // Obtain references and extract.
                foreach (ModelRelation relation in manyToOneRelationships)
                {
                    // Follow may return a collection or a single object; both are handed to
                    // AddCount with the list for the related type, and any other non-null result
                    // is ignored.
                    object rawObj = relation.Follow(item);

                    //hands off malformed refs, this happens..
                    if (rawObj == null) continue;

                    IEnumerable<IRepositoryObject> refTos = rawObj as IEnumerable<IRepositoryObject>;

                    // Case 1: Collection of entities returned
                    if (refTos != null)
                    {
                        foreach (IRepositoryObject refTo in refTos)
                        {
                            AddCount(refTo, entityHierarchyTable[relation.RelatedToType]);
                        }
                    }

                    // Case 2: Single entity returned
                    else if (rawObj is IRepositoryObject)
                    {
                        AddCount((IRepositoryObject) rawObj, entityHierarchyTable[relation.RelatedToType]);
                    }
                }

                // Obtain references and extract.
                foreach (ModelRelation relation in oneToManyAndManyToManyRelationships)
                {
                    // Same two cases as the reference relations above, but collected into
                    // childRefListTable for the childList_ properties.
                    object rawObj = relation.Follow(item);

                    //hands off malformed refs, this happens..
                    if (rawObj == null) continue;

                    IEnumerable<IRepositoryObject> refTos = rawObj as IEnumerable<IRepositoryObject>;

                    // Case 1: Collection of entities returned
                    if (refTos != null)
                    {
                        foreach (IRepositoryObject refTo in refTos)
                        {                            
                            AddCount(refTo, childRefListTable[relation.RelatedToType]);
                        }
                    }

                    // Case 2: Single entity returned
                    else if (rawObj is IRepositoryObject)
                    {
                        AddCount((IRepositoryObject) rawObj, childRefListTable[relation.RelatedToType]);
                    }
                }
            }

            // Recursively create synthetic child entities
            foreach (Type type in childHierarchyTable.Keys)
            {
                // Every owned single relation type yields a child entity, even with no collected
                // children; its name then stays null since only types with a child got a name.
                string relationPropertyName;
                oneToManyRelationPropertyTable.TryGetValue(type, out relationPropertyName);
                // Recursion with the child type: GetSyntheticEntity returns a plain entity, and no
                // custom properties are collected at that level.
                SyntheticEntity childEntity = CreateSynthetic(childHierarchyTable[type], type, relationPropertyName);
                result.Children.Add(childEntity);
            }

            // Create pure references (contextless links to parent entities)
            foreach (Type type in entityHierarchyTable.Keys)
            {
                // Named refList_ plus the short type name; the value is null when no item
                // referenced that type.
                SyntheticProperty refRelationProperty = new SyntheticProperty
                {
                    Name = "refList_" + type.Name,
                    Value = (entityHierarchyTable[type].Count == 0)
                        ? null
                        : new RefListObject(entityHierarchyTable[type])
                };
                result.Properties.Add(refRelationProperty);
            }

            // Create child lists (lists of contextualizes parented-child entities)
            foreach (Type type in childRefListTable.Keys)
            {
                // Named childList_ plus the short type name; null when no item owned such
                // entities.
                SyntheticProperty childRelationProperty = new SyntheticProperty
                {
                    Name = "childList_" + type.Name,
                    Value = (childRefListTable[type].Count == 0)
                        ? null
                        : new ChildListObject(childRefListTable[type])
                };

                result.Properties.Add(childRelationProperty);
            }

            // Only runs when some root item had custom properties; otherwise not even the null
            // placeholders are added.
            if (customProperties.Any())
            {
                AddCustomPropertiesToSynthetic(result, itemType, customProperties);
            }

            return result;
        }

        private static SyntheticEntity GetSyntheticEntity(IEnumerable<ISchemaPathObject> items, Type itemType)
        {
            // Only the repository's own type T gets a root entity carrying the newest
            // ModifiedDate, which UpdateFromSynthetic later uses for conflict checks.
            if (itemType != typeof(T))
            {
                return new SyntheticEntity
                {
                    Type = ModelRegistry.LookupResourceFullName(itemType)
                };
            }

            // The cast requires every item to be an IPersistableObject; for items modified at t1
            // and t2 with t2 later, LatestModifiedDate is t2.
            return new SyntheticRootEntity
            {
                Type = ModelRegistry.LookupResourceFullName(itemType),
                LatestModifiedDate = items.Cast<IPersistableObject>().Select(item => item.ModifiedDate).Max(),
            };
        }
        
        /// <summary>
        /// Update the entity from the synthetic entity, recursively.
        /// </summary>
        private void UpdateFromSynthetic(SyntheticRootEntity syntheticEntity, List<T> items)
        {
            // ToDictionary throws if two items share an ID.
            var idItems = items.ToDictionary(x => x.ID, x => x);
            List<ConflictItem> conflictItems = new List<ConflictItem>();

            // Items which have been updated and need to be commited afterwards               
            List<Guid> changedItems = new List<Guid>();

            // Items which have been updated but are readonly. Throw exception after finish handling
            // references.
            List<Guid> readonlyItems = new List<Guid>();

            // The recursive overload applies the entity's values to the items and its relations,
            // filling changedItems and readonlyItems; Guid.Empty stands for the root level.
            UpdateFromSynthetic(syntheticEntity, items, typeof(T), Guid.Empty, changedItems, readonlyItems); 

            // check for obsolete updates
            foreach (Guid updatedItemId in changedItems)
            {
                try
                {
                    // Each changed item is checked against the newest modification date the
                    // synthetic entity was built from; conflicts are collected rather than thrown
                    // so the final exception lists them all.
                    CheckConflicts(idItems[updatedItemId], syntheticEntity.LatestModifiedDate);
                }
                catch (ConflictException exc)
                {
                    conflictItems.AddRange(exc.ConflictItems);
                }
            }

            if (readonlyItems.Any())
            {
                // Each read-only item is reloaded by ID to supply its display name and modified
                // date for the conflict entry.
                conflictItems.AddRange(readonlyItems
                    .Select(itemId => Repository.Single<T>(itemId))
                    .Select(item => new ConflictItem(item.ID, ModelRegistry.LookupModelObjectName(typeof(T), item), "#readonly#",
                        item.ModifiedDate))); // msg hashtag means get from client-side resources
            }

            // Thrown before any Update, so a single conflict or read-only item stops the whole
            // batch from being saved.
            if (conflictItems.Any()) 
                throw new ConflictException(conflictItems);

            // Update collected items
            foreach (T item in changedItems.Select(x => idItems[x]))
            {
                // This check runs inside the save loop, so items earlier in changedItems have
                // already been updated when it throws.
                if (!(item is AbstractRepositoryRootObject))
                {
                    throw new TypeConversionException(
                        "Trying to check template value of non root entity.");
                }

                // Update. Skip validation procedure, we have already run that.
                Update(item, false, 4294967295L);
            }
        }
    }
}
