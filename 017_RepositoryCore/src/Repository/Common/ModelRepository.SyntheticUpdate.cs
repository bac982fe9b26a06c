/*
 * Applies the changes described by a synthetic entity to a set of domain objects of one model
 * type, and recurses into their hierarchic children. It first reads the type's relations from
 * ModelRegistry and checks every custom property named in the entity against its stored
 * definition. It then walks each item and skips root objects that lack the "update" privilege,
 * recording them in readonlyItems. For the other items it sends each modified synthetic property
 * to reference-list, foreign-key, custom-property or plain-property handling. The IDs under which
 * changes are reported are collected in modifiedItems, and both collections are shared through the
 * recursive calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Garvovex.Sense.Common;
using Garvovex.RulesEngine.Interfaces;
using Repository.Core.Exceptions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.Repository.Common
{
    public partial class ModelRepository<T> : AbstractModelRepository, IModelRepository<T>, IModelRepository
        where T : class, ICopyable<T>, IValidatable<T>, IRepositoryObject, new()
    {
        /// <summary>
        /// rootId is the ID under which changes to non-T items are reported. Any
        /// PersistenceFailedException raised mid-walk leaves changes already written to earlier
        /// items and properties in place.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        private void UpdateFromSynthetic(
            SyntheticEntity syntheticEntity,
            IEnumerable<ISchemaPathObject> items,
            Type itemType,
            Guid rootId,
            ICollection<Guid> modifiedItems,
            ICollection<Guid> readonlyItems)
        {
            // Single-valued references keyed by the related type's full name, which the refList_
            // branch rebuilds from the property name. ToDictionary throws if two such relations
            // point at the same type.
            var references = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.Out,
                    ModelRelationKind.References, ModelRelationPlurality.Single, ModelRelationOptionality.All)
                .ToDictionary(x => x.RelatedToType.ToString(), x => x);

            // Multi-valued references keyed by the public name of the relating property, so they
            // can be matched directly against synthetic property names.
            var foreignKeys = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.Out,
                    ModelRelationKind.References, ModelRelationPlurality.Multi, ModelRelationOptionality.All)
                .ToDictionary(x => ModelRegistry.LookupPropertyPublicName(itemType, x.RelatedByPropertyName), x => x);

            // Hierarchic child relations, used after the property loop to recurse into nested
            // entities.
            var children = ModelRegistry.LookupRelations(itemType, ModelRelationDirection.Out,
                    ModelRelationKind.Hierarchic, ModelRelationPlurality.Multi, ModelRelationOptionality.All)
                .ToList();

            // Filled completely before any item is touched, so the indexer lookup in the
            // custom-property branch finds every definition.
            var customPropertyDefinitions = new Dictionary<Guid, CustomPropertyDefinition>();

            // Custom properties are recognised by their leading identification character. They are
            // validated here whether or not their value is modified.
            foreach (var prop in syntheticEntity.Properties.Where(x => x.Name.StartsWith(ModelRegistry.CustomPropertyIdentificationChar, StringComparison.Ordinal)))
            {
                // A custom property on a type without ICustomPropertiesObject aborts the whole
                // update before any item changes.
                if (!itemType.GetInterfaces().Contains(typeof(ICustomPropertiesObject)))
                {
                    throw new PersistenceFailedException(new LocalizedResource(
                        () => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_custom_properties_invalid_for_entity,
                        ModelRegistry.LookupResourceFullName(itemType)));
                }

                // The text after the first character must parse as a Guid, otherwise Guid.Parse
                // throws FormatException. A repeated property name would make the later Add throw
                // on the duplicate key.
                var id = Guid.Parse(prop.Name.Substring(1));
                CustomPropertyDefinition repoDefinition;

                // The definition lookup runs inside the elevated-privilege scope, which ends when
                // the using block disposes it.
                using (Privileges.ElevatePrivileges())
                {
                    repoDefinition = RepositoryFactory.GetModelRepository<CustomPropertyDefinition>().Get(id);
                }

                if (repoDefinition == null)
                {
                    throw new PersistenceFailedException(() => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_custom_properties_definition_does_not_exist);
                }

                // The definition must list this type's resource full name among its ObjectTypes.
                // An empty ObjectTypes list also fails, because All over an empty sequence is
                // true.
                if (repoDefinition.ObjectTypes.All(objectType => objectType != ModelRegistry.LookupResourceFullName(itemType)))
                {
                    throw new PersistenceFailedException(new LocalizedResource(
                        () => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_custom_properties_invalid_definition,
                        ModelRegistry.LookupResourceFullName(itemType)));
                }

                customPropertyDefinitions.Add(id, repoDefinition);
            }

            foreach (var item in items)
            {
                bool modified = false;
                // T items report changes under their own ID. Nested types report under the rootId
                // passed down by the parent call.
                Guid modifiedId = itemType == typeof(T) ? ((IResourceObject)item).ID : rootId;
                if (item is AbstractRepositoryRootObject repoItem)
                {
                    var privileges = repoItem.Privileges;
                    // Null privileges are treated as an empty list, so such an item counts as
                    // read-only and none of its properties or children are processed.
                    if (!(privileges ?? Enumerable.Empty<string>()).Contains("update"))
                    {
                        readonlyItems.Add(modifiedId);
                        continue;
                    }
                }

                // Only properties flagged as modified are applied, and they are applied in the
                // entity's order.
                foreach (var synProp in syntheticEntity.Properties.Where(x => x.ValueIsModified))
                {
                    // Throws as soon as the ID property appears, even if earlier properties of
                    // this item were already written.
                    if (synProp.Name == ModelRegistry.IDPropertyName)
                    {
                        throw new PersistenceFailedException(new LocalizedResource(
                            () => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_property_can_not_be_modified, ModelRegistry.IDPropertyName));
                    }

                    // The schema path is structural and is never written back to the item.
                    if (synProp.Name == ModelRegistry.SchemaPathPropertyName)
                    {
                        continue;
                    }

                    if (synProp.Name.StartsWith("refList_", StringComparison.Ordinal))
                    {
                        // Our little hax to identify the link-objects
                        var update = TranslateToRefListObject(synProp);
                        if (update != null)
                        {
                            ModelRelation relation;

                            // Substring(8) strips the eight-character "refList_" prefix, so
                            // "refList_Tag" is looked up as "Repository.Domain.Model.Tag". With no
                            // match, nothing is changed.
                            references.TryGetValue("Repository.Domain.Model." + synProp.Name.Substring(8), out relation);

                            if (relation != null)
                            {
                                if (update.Added.Count > 0 || update.Removed.Count > 0)
                                {
                                    if (update.Removed.Any() || update.Added.Any())
                                    {
                                        modified = true;
                                    }

                                    // The container is the collection reached by following the
                                    // relation from this item. It is handled dynamically because
                                    // its element type varies by relation.
                                    dynamic container = relation.Follow(item);

                                    foreach (var addedRef in update.Added)
                                    {
                                        // An ID already in the container is not added again. A new
                                        // element carries only its ID.
                                        if (!((IEnumerable)container).Cast<AbstractRepositoryObject>().Any(f => f.ID == addedRef))
                                        {
                                            // Create new ReferenceItem
                                            dynamic newRefItem = Activator.CreateInstance(relation.RelatedToType);
                                            newRefItem.ID = addedRef;
                                            container.Add(newRefItem);
                                        }
                                    }
                                    foreach (var removedRef in update.Removed)
                                    {
                                        // Only the first element with a matching ID is removed.
                                        // IDs not found are ignored.
                                        for (int i = 0; i < ((dynamic)container).Count; i++)
                                        {
                                            if (((dynamic)container)[i].ID != removedRef)
                                                continue;

                                            ((dynamic)container).RemoveAt(i);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // There is no continue after the refList_ branch, so every property also
                    // reaches this foreign-key lookup and the checks that follow.
                    foreignKeys.TryGetValue(synProp.Name, out var refrelation);
                    // Foreign keys are applied only to the root type T. new Guid throws if the
                    // value's string form is not a Guid.
                    if (itemType == typeof(T) && refrelation != null)
                    {
                        // ID is the only property allowed in relations currently
                        ((dynamic)refrelation.Follow(item)).ID = new Guid(synProp.Value.ToString());
                        modified = true;
                        continue;
                    }

                    if (synProp.Name.StartsWith(ModelRegistry.CustomPropertyIdentificationChar, StringComparison.Ordinal))
                    {
                        var customPropertiesItem = item as ICustomPropertiesObject;
                        // Items that do not implement ICustomPropertiesObject leave custom
                        // properties untouched here.
                        if (customPropertiesItem != null)
                        {
                            var customPropertyId = Guid.Parse(synProp.Name.Substring(1));
                            var customPropertyDefinition = customPropertyDefinitions[customPropertyId];
                            // The definition's ValueType is mapped through
                            // CommonGeneratedData.TypeDefinitions to a type name, which is then
                            // resolved to a CLR type for the conversion check.
                            var valueType = Type.GetType(CommonGeneratedData.TypeDefinitions[customPropertyDefinition.ValueType]);
                            var customPropListUpdate = TranslateToCustomPropertyListObject(synProp);

                            if (customPropListUpdate != null)
                            {
                                // These are the distinct values currently on the item. A Removed
                                // value only counts if it matches one of them.
                                var customPropertyValues = customPropertiesItem.CustomProperties.Select(prop => prop.Value).Distinct().ToList();

                                // Iterating backwards keeps RemoveAt from shifting entries not yet
                                // visited. An entry goes if its definition name and its value both
                                // match case-insensitively, so removing "Red" also drops "red".
                                for (int i = customPropertiesItem.CustomProperties.Count - 1; i >= 0; i--)
                                {
                                    if (string.Compare(
                                            customPropertiesItem.CustomProperties[i].Definition.Name, customPropertyDefinition.Name,
                                            StringComparison.OrdinalIgnoreCase) == 0 &&
                                        customPropertyValues.Any(
                                            t =>
                                            customPropListUpdate.Removed.Contains(t) && string.Compare(customPropertiesItem.CustomProperties[i].Value,
                                                t, StringComparison.OrdinalIgnoreCase) == 0))
                                    {
                                        customPropertiesItem.CustomProperties.RemoveAt(i);
                                    }
                                }

                                foreach (string valueToAdd in customPropListUpdate.Added)
                                {
                                    // Every added value must be convertible to the definition's
                                    // value type, otherwise the whole update fails.
                                    if (!Converter.CanConvertValue(valueToAdd, valueType))
                                    {
                                        throw new PersistenceFailedException(new LocalizedResource(
                                            () => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_can_not_convert_value, synProp.Name, itemType.Name, valueToAdd));
                                    }

                                    // A value is added only if this definition does not already
                                    // hold it (exact-case comparison) and it is one of the
                                    // definition's ChoiceValues. Otherwise it is skipped silently.
                                    if (customPropertiesItem.CustomProperties.Where(customPropertyValue => customPropertyValue.Definition.Equals(customPropertyDefinition))
                                        .All(customPropertyValue => customPropertyValue.Value != valueToAdd) &&
                                        customPropertyDefinition.ChoiceValues.Contains(valueToAdd))
                                    {
                                        var customPropertyValue = new CustomPropertyValue { Definition = customPropertyDefinition, Value = valueToAdd };
                                        customPropertyValue.Identify();
                                        customPropertiesItem.CustomProperties.Add(customPropertyValue);
                                    }
                                }

                                // The item is marked modified whenever the update lists any value,
                                // even if every value was filtered out above.
                                if (customPropListUpdate.Removed.Any() || customPropListUpdate.Added.Any())
                                {
                                    modified = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Set normal plain property
                        var propInfo = PropertyInfoCache.GetProperty(itemType, ModelRegistry.LookupPropertyName(itemType, synProp.Name),
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                        // Only properties marked with DataMember can be written. Unknown names and
                        // other properties are skipped without error.
                        if (propInfo == null || !propInfo.GetCustomAttributes(typeof(DataMemberAttribute), true).Any())
                        {
                            continue;
                        }

                        object value = synProp.Value;
                        if (value == null)
                        {
                            // There might be a default value in objects constructor but value is null,
                            // which is ok, it will be a structural pass through. Except the id (as we identify new objects with no id)
                            var dummyItem = Activator.CreateInstance(itemType);
                            // If the constructor initialises the property, for example to an empty
                            // list, that default is written instead of null.
                            value = propInfo.GetValue(dummyItem, null);
                        }

                        if (value == null)
                        {
                            propInfo.SetValue(item, null, null);
                        }
                        else if (value.GetType().Name == "JArray")
                        {
                            // A JSON array is copied into a new array of the property's element
                            // type. Each element is converted from its string form.
                            var array = value as IEnumerable;
                            int i = 0;

                            var destinationArray = propInfo.PropertyType.GetElementType();
                            var da = Array.CreateInstance(destinationArray, array.Cast<object>().Count());

                            foreach (var obj in array)
                            {
                                object converted;
                                Converter.TryConvertValue(obj.ToString(), destinationArray, out converted);
                                da.SetValue(converted, i++);
                            }

                            propInfo.SetValue(item, da, null);
                        }
                        else if (value.GetType() != propInfo.PropertyType)
                        {
                            // A value of a different type is converted through its string form,
                            // for example "42" into an int property.
                            if (!Converter.TryConvertValue(value.ToString(), propInfo.PropertyType, out value))
                            {
                                throw new PersistenceFailedException(new LocalizedResource(
                                    () => QRS.repository_core_repository_common_modelrepository_updatefromsynthetic_can_not_convert_value, synProp.Name, itemType.Name, value));
                            }
                            propInfo.SetValue(item, value, null);
                        }
                        else
                        {
                            propInfo.SetValue(item, value, null);
                        }

                        // Any written plain property marks the item modified, even if the new
                        // value equals the old one.
                        modified = true;
                    }
                }

                // The Contains check keeps modifiedItems free of duplicates, so several changed
                // children under one root add the root's ID once.
                if (modified && !modifiedItems.Contains(modifiedId))
                {
                    modifiedItems.Add(modifiedId);
                }

                foreach (var childRelation in children)
                {
                    // Only the first nested entity whose model interface type matches the
                    // relation's related type is used for that relation.
                    var childItem = syntheticEntity.Children.FirstOrDefault(x => Domain.ModelRegistry.GetModelInterfaceType(x.Type) == childRelation.RelatedToType);
                    if (childItem != null)
                    {
                        var value = childRelation.Follow<ISchemaPathObject>(item);

                        if (value != null)
                        {
                            // The child is handled with the same rules, including the privilege
                            // check. It reports under modifiedId: the item's own ID for T,
                            // otherwise the inherited root.
                            this.UpdateFromSynthetic(childItem, new[] { value }, childRelation.RelatedToType, modifiedId, modifiedItems, readonlyItems);
                        }
                    }
                }
            }
        }
    }
}
