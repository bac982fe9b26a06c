// Part of the EntityFramework.Extended stand-in: a property read from the item the batch holds along a path of
// properties (an item's dependent's column; a null on the way reads as null), or by a function (the values of one
// column across an item's list), so the statements of dependents and children take their values from the item.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace EntityFramework.Batch
{
    internal class PathProperty : PropertyInfo
    {
        private readonly PropertyInfo[] _path;
        private readonly Func<object, object> _read;

        public PathProperty(PropertyInfo[] path)
            : this(path, item => path.Aggregate(item, (value, property) => value == null ? null : property.GetValue(value)))
        {
        }

        /// <summary>A property named and typed as the path's last one, whose value the function reads from the item.</summary>
        public PathProperty(PropertyInfo[] path, Func<object, object> read)
        {
            _path = path;
            _read = read;
        }

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture) => _read(obj);

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture) =>
            throw new NotSupportedException();

        private PropertyInfo Last => _path[_path.Length - 1];

        public override string Name => Last.Name;

        public override Type PropertyType => Last.PropertyType;

        public override PropertyAttributes Attributes => Last.Attributes;

        public override bool CanRead => true;

        public override bool CanWrite => false;

        public override Type DeclaringType => _path[0].DeclaringType;

        public override Type ReflectedType => _path[0].ReflectedType;

        public override MethodInfo[] GetAccessors(bool nonPublic) => Last.GetAccessors(nonPublic);

        public override MethodInfo GetGetMethod(bool nonPublic) => Last.GetGetMethod(nonPublic);

        public override MethodInfo GetSetMethod(bool nonPublic) => null;

        public override ParameterInfo[] GetIndexParameters() => new ParameterInfo[0];

        public override object[] GetCustomAttributes(bool inherit) => Last.GetCustomAttributes(inherit);

        public override object[] GetCustomAttributes(Type attributeType, bool inherit) => Last.GetCustomAttributes(attributeType, inherit);

        public override bool IsDefined(Type attributeType, bool inherit) => Last.IsDefined(attributeType, inherit);
    }
}
