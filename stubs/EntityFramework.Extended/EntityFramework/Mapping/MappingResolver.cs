// Stand-in for EntityFramework.Mapping.MappingResolver of EntityFramework.Extended: reads an entity type's table,
// columns, relationship tables and one-to-one dependents from the Entity Framework mapping metadata of a context.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Linq;

namespace EntityFramework.Mapping
{
    internal static class MappingResolver
    {
        private static readonly ConcurrentDictionary<Tuple<MetadataWorkspace, Type>, EntityMap> _maps =
            new ConcurrentDictionary<Tuple<MetadataWorkspace, Type>, EntityMap>();

        public static EntityMap GetEntityMap(Type type, ObjectContext context) =>
            _maps.GetOrAdd(Tuple.Create(context.MetadataWorkspace, type), key => Build(type, key.Item1));

        private static string TableName(EntitySetBase set) =>
            set.MetadataProperties.Contains("Table") && set.MetadataProperties["Table"].Value is string table ? table : set.Name;

        private static EntityType CSpaceType(Type type, MetadataWorkspace workspace)
        {
            workspace.LoadFromAssembly(type.Assembly);
            var objectItems = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            var objectType = workspace.GetItems<EntityType>(DataSpace.OSpace).Single(e => objectItems.GetClrType(e) == type);
            return (EntityType)workspace.GetEdmSpaceType(objectType);
        }

        private static List<MappingFragment> Fragments(EntityType entityType, EntityContainerMapping container) =>
            container.EntitySetMappings.SelectMany(s => s.EntityTypeMappings)
                .Where(m => IsOf(entityType, m.EntityType) || m.IsOfEntityTypes.Any(t => IsOf(entityType, t)))
                .SelectMany(m => m.Fragments).ToList();

        private static bool IsOf(EntityType entityType, EdmType candidate)
        {
            for (EdmType type = entityType; type != null; type = type.BaseType)
            {
                if (type == candidate)
                {
                    return true;
                }
            }
            return false;
        }

        private static EntityMap Build(Type type, MetadataWorkspace workspace)
        {
            var entityType = CSpaceType(type, workspace);
            var container = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single();
            var fragments = Fragments(entityType, container);
            var table = fragments.First().StoreEntitySet;
            var map = new EntityMap(type, TableName(table));

            foreach (var mapping in fragments.SelectMany(f => f.PropertyMappings).OfType<ScalarPropertyMapping>())
            {
                if (map.PropertyMaps.ContainsKey(mapping.Property.Name))
                {
                    continue;
                }
                var propertyMap = new PropertyMap
                {
                    Property = type.GetProperty(mapping.Property.Name),
                    Kind = PropertyMapKind.Column,
                    ColumnName = mapping.Column.Name,
                    KeyStoreType = mapping.Column.TypeUsage.EdmType.Name,
                    TableName = map.TableName
                };
                map.PropertyMaps.Add(mapping.Property.Name, propertyMap);
                if (entityType.KeyMembers.Any(k => k.Name == mapping.Property.Name))
                {
                    map.KeyMaps.Add(propertyMap);
                }
            }

            foreach (var navigation in entityType.NavigationProperties)
            {
                var association = (AssociationType)navigation.RelationshipType;
                var setMapping = container.AssociationSetMappings.FirstOrDefault(a => a.AssociationSet.ElementType == association);
                var property = type.GetProperty(navigation.Name);
                if (setMapping == null)
                {
                    // A foreign key association: its scalar foreign key property already holds the column.
                    var constraint = association.Constraint;
                    // A single dependent whose own table refers to this entity's key (a one-to-one child row).
                    if (constraint != null && constraint.FromRole == navigation.FromEndMember &&
                        navigation.ToEndMember.RelationshipMultiplicity != RelationshipMultiplicity.Many)
                    {
                        var dependent = _maps.GetOrAdd(Tuple.Create(workspace, property.PropertyType), key => Build(key.Item2, workspace));
                        map.PropertyMaps[navigation.Name] = new PropertyMap
                        {
                            Property = property, Kind = PropertyMapKind.Dependent, Dependent = dependent,
                            ForeignKeyNames = constraint.ToProperties.Select(p => p.Name).ToList(), TableName = dependent.TableName
                        };
                        continue;
                    }
                    if (constraint != null && constraint.ToRole == navigation.FromEndMember &&
                        map.PropertyMaps.TryGetValue(constraint.ToProperties[0].Name, out var foreignKey))
                    {
                        map.PropertyMaps[navigation.Name] = new PropertyMap
                        {
                            Property = property, Kind = PropertyMapKind.ForeignKeyOfProperty, ColumnName = foreignKey.ColumnName, TableName = map.TableName
                        };
                    }
                    continue;
                }

                var ends = new[] { setMapping.SourceEndMapping, setMapping.TargetEndMapping };
                var fromEnd = ends.First(e => e.AssociationEnd == navigation.FromEndMember);
                var toEnd = ends.First(e => e.AssociationEnd == navigation.ToEndMember);
                var toColumn = toEnd.PropertyMappings.First().Column;
                var fromColumn = fromEnd.PropertyMappings.First().Column;
                string storeTable = TableName(setMapping.StoreEntitySet);
                bool many = navigation.ToEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many;

                if (!many && setMapping.StoreEntitySet == table)
                {
                    map.PropertyMaps[navigation.Name] = new PropertyMap
                    {
                        Property = property, Kind = PropertyMapKind.Column, ColumnName = toColumn.Name, TableName = map.TableName,
                        KeyStoreType = toColumn.TypeUsage.EdmType.Name,
                        ReferenceKey = property.PropertyType.GetProperty(navigation.ToEndMember.GetEntityType().KeyMembers.Single().Name)
                    };
                }
                else if (many)
                {
                    bool linkTable = navigation.FromEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many;
                    map.PropertyMaps[navigation.Name] = new PropertyMap
                    {
                        Property = property,
                        Kind = linkTable ? PropertyMapKind.LinkTable : PropertyMapKind.ChildTable,
                        ColumnName = toColumn.Name,
                        OwnerColumnName = fromColumn.Name,
                        KeyStoreType = toColumn.TypeUsage.EdmType.Name,
                        TableName = storeTable,
                        Dependent = linkTable ? null : _maps.GetOrAdd(Tuple.Create(workspace, property.PropertyType.GetGenericArguments()[0]), key => Build(key.Item2, workspace))
                    };
                }
            }

            return map;
        }
    }
}
