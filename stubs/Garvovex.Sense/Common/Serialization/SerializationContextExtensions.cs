// Stand-in for the maker's Garvovex.Sense.Common.Serialization SetSerializationContext extension: sets what the
// serialization of an object (or of each item of a list) may include, through its SerializationContext property.
using System.Collections;

namespace Garvovex.Sense.Common.Serialization
{
    public static class SerializationContextExtensions
    {
        public static void SetSerializationContext<T>(this T source, SerializationContextFlags flags)
        {
            if (source == null)
                return;

            if (!(source is string) && source is IEnumerable items)
            {
                foreach (var item in items)
                    item.SetSerializationContext(flags);
                return;
            }

            var property = source.GetType().GetProperty("SerializationContext", typeof(SerializationContextFlags));
            if (property != null && property.CanWrite)
                property.SetValue(source, flags);
        }
    }
}
