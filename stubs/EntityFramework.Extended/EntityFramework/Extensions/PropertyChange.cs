// Stand-in for EntityFramework.Extensions.PropertyChange of the customised EntityFramework.Extended: one property set
// to one value by a batch update.
using System.Reflection;

namespace EntityFramework.Extensions
{
    public class PropertyChange
    {
        public PropertyChange(PropertyInfo property, object changeToValue)
        {
            Property = property;
            ChangeToValue = changeToValue;
        }

        public PropertyInfo Property { get; }

        public object ChangeToValue { get; }
    }
}
