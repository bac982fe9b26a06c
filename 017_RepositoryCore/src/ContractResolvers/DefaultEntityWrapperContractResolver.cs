/*
 * Serializes any type implementing IDefaultEntityWrapper as if it were its wrapped entity. For
 * such a type, CreateProperties builds properties from the generic argument's DataMember,
 * non-Internal properties, and each property gets a value provider that reads through the
 * wrapper's Entity property. Every other type takes the base contract path, where
 * GetSerializableMembers keeps only InCondensed, non-Internal properties.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Repository.Domain;
using Repository.Domain.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Repository.Core.Resource;

namespace Repository.Core.ContractResolvers
{
    public class DefaultEntityWrapperContractResolver : DefaultContractResolver
    {
        private static bool IsDefaultEntityWrapper(Type type)
        {
            // The interface is found by its simple name, so an interface with that name matches
            // whatever its namespace.
            return type.GetInterface(nameof(IDefaultEntityWrapper)) != null;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            if (!IsDefaultEntityWrapper(type))
            {
                return base.CreateProperties(type, memberSerialization);
            }

            // Assumes the wrapper is generic and the entity type is its first argument; First
            // throws on a type with no generic arguments.
            var genericType = type.GetGenericArguments().First();
            var jsonPropertyCollection = new JsonPropertyCollection(genericType);

            var complexProperties = from prop in genericType.GetProperties().Where(prop => Attribute.IsDefined(prop, typeof(DataMemberAttribute)) && !Attribute.IsDefined(prop, typeof(InternalAttribute)))
                                    select prop;

            foreach (var propertyInfo in complexProperties)
            {
                var jsonProperty = CreateProperty(propertyInfo, memberSerialization);
                if (jsonProperty != null)
                {
                    jsonProperty.ValueProvider = new DefaultEntityWrapperValueProvider(propertyInfo);
                    // Clearing ShouldSerialize means the property is always written, whatever
                    // predicate CreateProperty attached.
                    jsonProperty.ShouldSerialize = null;
                    jsonPropertyCollection.AddProperty(jsonProperty);
                }
            }

            return jsonPropertyCollection;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetProperties()
                .Where(prop => Attribute.IsDefined(prop, typeof(InCondensedAttribute))
                            && !Attribute.IsDefined(prop, typeof(InternalAttribute)))
                .Cast<MemberInfo>()
                .ToList();
        }

        private class DefaultEntityWrapperValueProvider : IValueProvider
        {
            private readonly PropertyInfo _propertyInfo;

            public DefaultEntityWrapperValueProvider(PropertyInfo propertyInfo)
            {
                _propertyInfo = propertyInfo;
            }

            public void SetValue(object target, object value)
            {
                throw new NotSupportedException();
            }

            public object GetValue(object target)
            {
                // Reads the Entity property by reflection on the target's runtime type, then reads
                // this property from that entity, so the JSON shows the wrapped object's values
                // directly on the wrapper.
                var entity = target.GetType().GetProperty(nameof(IDefaultEntityWrapper.Entity))?.GetValue(target);
                return _propertyInfo.GetValue(entity);
            }
        }
    }
}
