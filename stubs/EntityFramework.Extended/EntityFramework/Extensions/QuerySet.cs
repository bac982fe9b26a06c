// Stand-in for the query sets of the customised EntityFramework.Extended: the statement for an entity's own table
// plus, per relationship property, the statements for its link or child table. Unbound sets take their parameter
// values from each item's properties; bound sets carry their values.
using System.Collections.Generic;
using System.Reflection;

namespace EntityFramework.Extensions
{
    public class QuerySet
    {
        public Query BaseTableQuery { get; set; }

        public List<RelationQuerySet> RelationQuerySets { get; } = new List<RelationQuerySet>();

        /// <summary>True when the parameters hold their values; false when the values come from the items' properties.</summary>
        public bool ParameterValuesBinded { get; set; }
    }

    public class Query
    {
        public Query(string commandText, List<QueryParameter> parameters)
        {
            CommandText = commandText;
            Parameters = parameters;
        }

        public string CommandText { get; }

        public List<QueryParameter> Parameters { get; }
    }

    public class QueryParameter
    {
        public QueryParameter(string name, PropertyInfo property, object value = null)
        {
            Name = name;
            Property = property;
            Value = value;
        }

        public string Name { get; }

        /// <summary>The property the value is read from, for unbound sets.</summary>
        public PropertyInfo Property { get; }

        public object Value { get; set; }
    }

    /// <summary>The statements that bring one relationship property's rows in line with the item's list.</summary>
    public class RelationQuerySet
    {
        public RelationQuerySet(PropertyInfo property) => Property = property;

        public PropertyInfo Property { get; }

        public Dictionary<QueryHandleRelationShipType, Query> RelationQueries { get; } = new Dictionary<QueryHandleRelationShipType, Query>();
    }

    /// <summary>
    /// What a relation query does. The kinds before Delete run for items whose list has entries; Delete runs for items
    /// whose list became empty.
    /// </summary>
    public enum QueryHandleRelationShipType
    {
        /// <summary>Links the listed objects that are not linked yet.</summary>
        Insert,

        /// <summary>Unlinks the objects that are no longer listed.</summary>
        Update,

        /// <summary>Unlinks every object.</summary>
        Delete
    }
}
