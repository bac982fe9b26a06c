/*
 * Discovers relations between model types by reflection, starting from root types and going
 * depth-first into child types. A property counts when its type is in the model type list, or when
 * it is generic and its first type argument is in the list. Navigational properties are only
 * validated against a reference back from the related type and add nothing to the list. All other
 * such properties become ModelRelation entries, flagged with whether the related type has a
 * navigational property pointing back. Equal relations are recorded once, and only new child
 * relations are followed, which also ends recursion on cyclic child graphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;

namespace Repository.Domain
{
    public class RelationBuilder : IRelationBuilder
    {
        public IEnumerable<ModelRelation> GetModelRelations(IEnumerable<Type> rootModelTypes, IEnumerable<Type> allModelTypes)
        {
            var result = new List<ModelRelation>();

            // Materialised once because Contains is called on it for every property of every
            // visited type.
            FetchModelRelations(rootModelTypes, allModelTypes.ToList(), result);

            return result;
        }

        public void FetchModelRelations(IEnumerable<Type> rootModelTypes, IList<Type> allModelTypes, IList<ModelRelation> modelRelations)
        {
            foreach(var rootModelType in rootModelTypes)
            {
                // Generic property types are matched on their first type argument only, so
                // ICollection<Order> matches when Order is a model type.
                foreach(var property in rootModelType.GetProperties().Where(x => allModelTypes.Contains(x.PropertyType) || x.PropertyType.IsGenericType && allModelTypes.Contains(x.PropertyType.GetGenericArguments()[0])))
                {
                    Type relatedToType;
                    if (property.PropertyType.IsGenericType)
                    {
                        // Array of, e.g. ICollection<SisModelType>
                        relatedToType = property.PropertyType.GetGenericArguments()[0];
                    }
                    else
                    {
                        // Directly, e.g. SisModelType
                        relatedToType = property.PropertyType;
                    }

                    // Stays true in the navigational branch, which never reads it; only the
                    // non-navigational branch can clear it.
                    bool navigationPropertyFound = true;

                    // A navigational property must be matched by a Child or Reference property on
                    // the related type, either of the root type directly or of a generic type over
                    // it.
                    if (Attribute.IsDefined(property, typeof(NavigationalAttribute)))
                    {
                        // A type navigating to itself is not checked.
                        if (rootModelType != relatedToType)
                        {
                            // Ensure there is a reference from the RelatedToType
                            var referencePropertyInfos = relatedToType.GetProperties().Where(x => Attribute.IsDefined(x, typeof(ChildAttribute)) || Attribute.IsDefined(x, typeof(ReferenceAttribute))).ToArray();

                            //Get a 1:1/n propertyInfo 
                            var propertyInfo = referencePropertyInfos.FirstOrDefault(x => x.PropertyType == rootModelType);

                            // Get a m:n propertyInfo 
                            if (propertyInfo == null)
                            {
                                propertyInfo = referencePropertyInfos.FirstOrDefault(x => x.PropertyType.IsGenericType && x.PropertyType.GetGenericArguments()[0] == rootModelType);
                            }

                            if (propertyInfo == null)
                            {
                                // Neither a direct nor a generic back reference was found, so the
                                // model is rejected.
                                throw new ModelException("Navigational property doesn't map correctly to Entity.");
                            }
                        }
                    }
                    else
                    {
                        // The reverse check: look for a navigational property on the related type
                        // that points back at the root type, first directly and then through a
                        // generic type.
                        var navigationPropertyInfos = relatedToType.GetProperties().Where(x => Attribute.IsDefined(x, typeof(NavigationalAttribute))).ToArray();

                        //Get a 1:1/n propertyInfo 
                        var propertyInfo = navigationPropertyInfos.FirstOrDefault(x => x.PropertyType == rootModelType);

                        // Get a m:n propertyInfo 
                        if (propertyInfo == null)
                        {
                            propertyInfo = navigationPropertyInfos.FirstOrDefault(x => x.PropertyType.IsGenericType && x.PropertyType.GetGenericArguments()[0] == rootModelType);
                        }

                        if (propertyInfo == null)
                        {
                            // A missing back property is allowed and only recorded as
                            // NavigationalDefined = false.
                            navigationPropertyFound = false;
                        }

                        bool isChild = Attribute.IsDefined(property, typeof(ChildAttribute));
                        bool isOptional = Attribute.IsDefined(property, typeof(IsOptionalAttribute));

                        // True when the property type does not implement the non-generic
                        // IEnumerable; an ICollection<T> property inherits it, so that relation
                        // gets IsSingle = false.
                        var isStatic = property.PropertyType.GetInterfaces().All(interfaceType => interfaceType != typeof(System.Collections.IEnumerable));

                        var value = new ModelRelation(rootModelType, relatedToType, property.Name, isStatic, isChild, isOptional, navigationPropertyFound);
                        // Contains uses ModelRelation.Equals, so a relation reached again through
                        // another path is neither added twice nor recursed into again.
                        if (!modelRelations.Contains(value))
                        {
                            modelRelations.Add(value);
                            if(isChild)
                            {
                                // Only child relations are followed, with the child type as the
                                // sole new root.
                                FetchModelRelations(new[] { relatedToType }, allModelTypes, modelRelations);
                            }
                        }
                    }
                }
            }
        }
    }
}
