/*
 * Immutable holder that pairs a property name with an object value, both set once by the
 * constructor.
 */
namespace Repository.Core.Expressions
{
    public class PropertyValuePair
    {
        public PropertyValuePair(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; private set; }
        public object Value { get; private set; }
    }
}
