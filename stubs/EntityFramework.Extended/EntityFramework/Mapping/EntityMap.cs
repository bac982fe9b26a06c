// Stand-in for EntityFramework.Mapping.EntityMap of the customised EntityFramework.Extended: where an entity type is
// stored. PropertyMaps holds each mapped property: a scalar or a single reference maps to a column of the entity's own
// table; a collection maps to the link table (many-to-many) or the child table (one-to-many) that holds its rows; a
// single dependent maps to its own table, whose row refers to this entity's key.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EntityFramework.Mapping
{
    public class EntityMap
    {
        public EntityMap(Type entityType, string tableName)
        {
            EntityType = entityType;
            TableName = tableName;
        }

        public Type EntityType { get; }

        public string TableName { get; }

        /// <summary>The table name quoted for PostgreSQL.</summary>
        public string PgTableName => PropertyMap.Quote(TableName);

        public Dictionary<string, PropertyMap> PropertyMaps { get; } = new Dictionary<string, PropertyMap>();

        public List<PropertyMap> KeyMaps { get; } = new List<PropertyMap>();
    }

    public enum PropertyMapKind
    {
        /// <summary>A column of the entity's own table.</summary>
        Column,

        /// <summary>A foreign key column of the own table whose value another mapped property already writes.</summary>
        ForeignKeyOfProperty,

        /// <summary>A many-to-many list held in a link table.</summary>
        LinkTable,

        /// <summary>A one-to-many list whose rows carry the foreign key.</summary>
        ChildTable,

        Dependent
    }

    public class PropertyMap
    {
        public PropertyInfo Property { get; set; }

        public PropertyMapKind Kind { get; set; }

        /// <summary>The column holding the value; for a list, the column with the listed objects' keys.</summary>
        public string ColumnName { get; set; }

        /// <summary>For a list, the column of the link or child table that points back at the owning entity.</summary>
        public string OwnerColumnName { get; set; }

        /// <summary>For a list, the PostgreSQL type of the listed objects' keys.</summary>
        /// <summary>The store type of a column, or of the keys a link or child table holds.</summary>
        public string KeyStoreType { get; set; }

        /// <summary>For a one-to-one dependent: its map, and its properties that hold this entity's key; for a child table: the children's map.</summary>
        public EntityMap Dependent { get; set; }

        /// <summary>For a column of a single reference: the referenced entity's key property.</summary>
        public PropertyInfo ReferenceKey { get; set; }

        public List<string> ForeignKeyNames { get; set; }

        public string TableName { get; set; }

        public string PgTableName => Quote(TableName);

        internal static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
