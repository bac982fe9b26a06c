// Stand-in for the maker's Garvovex.Sense.Common.Extensions.ModelObjectDiff: the old and new value of each
// changed property of a model object, by property name.
using System.Collections.Generic;

namespace Garvovex.Sense.Common.Extensions
{
    public class PropertyValues<T>
    {
        public PropertyValues(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }

        public bool ValuesDiffer => !EqualityComparer<T>.Default.Equals(OldValue, NewValue);
    }

    public class ModelObjectDiff : Dictionary<string, PropertyValues<string>>
    {
    }
}
