// Stand-in for the maker's Garvovex.Sense.Common.Configuration node settings: a settings class (INodeConfigBase)
// holds NodeConfigValue<T> properties with their defaults; SetValue overrides one from its text form (app
// settings, command line). Calculated values are worked out on each read, composite values take the first of
// their parts that was set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Garvovex.Sense.Common.Configuration
{
    /// <summary>A class of node settings made of NodeConfigValue properties.</summary>
    public interface INodeConfigBase
    {
    }

    public interface INodeConfigValue
    {
        bool IsSet { get; }

        object UntypedValue { get; }

        void SetValue(string text);
    }

    public class NodeConfigValue<T> : INodeConfigValue
    {
        private readonly T _default;
        private T _value;

        public NodeConfigValue(T defaultValue)
        {
            _default = defaultValue;
        }

        public T Value => IsSet ? _value : _default;

        public bool IsSet { get; private set; }

        public object UntypedValue => Value;

        public void SetValue(T value)
        {
            _value = value;
            IsSet = true;
        }

        public void SetValue(string text)
        {
            SetValue((T)NodeConfigParser.Parse(typeof(T), text));
        }

        public static implicit operator NodeConfigValue<T>(T value)
        {
            return new NodeConfigValue<T>(value);
        }

        public static implicit operator T(NodeConfigValue<T> value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public class NodeConfigCalculatedValue<T>
    {
        private readonly Func<T> _calculate;

        public NodeConfigCalculatedValue(Func<T> calculate)
        {
            _calculate = calculate;
        }

        public T Value => _calculate();

        public static implicit operator T(NodeConfigCalculatedValue<T> value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public class NodeConfigCompositeValue<T>
    {
        private readonly NodeConfigValue<T>[] _parts;

        public NodeConfigCompositeValue(params NodeConfigValue<T>[] parts)
        {
            _parts = parts;
        }

        public T Value => (_parts.FirstOrDefault(part => part.IsSet) ?? _parts.First()).Value;

        public static implicit operator T(NodeConfigCompositeValue<T> value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A list setting, written as comma-separated values.</summary>
    public class NodeConfigList<T> : List<T>
    {
        public NodeConfigList()
        {
        }

        public NodeConfigList(IEnumerable<T> items) : base(items)
        {
        }

        public override string ToString()
        {
            return string.Join(",", this);
        }
    }

    internal static class NodeConfigParser
    {
        public static object Parse(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(NodeConfigList<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in (text ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    list.Add(Parse(itemType, item.Trim()));
                }
                return list;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
