// Stand-in for the maker's Garvovex.Sense.Common.Serialization.ContractResolver.CondensedContractResolver: the
// condensed JSON form of model objects, holding only the properties marked [InCondensed] (for any type that marks
// none, every property). Runtime types (for example Entity Framework proxies) are mapped through ITypeResolver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Serialization.ContractResolver
{
    public class CondensedContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;

        public CondensedContractResolver(ITypeResolver typeResolver)
        {
            _typeResolver = typeResolver;
        }

        public override JsonContract ResolveContract(Type type)
        {
            return base.ResolveContract(_typeResolver?.GetType(type) ?? type);
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var properties = base.CreateProperties(type, memberSerialization);
            var condensed = properties.Where(property => IsCondensed(type, property)).ToList();
            return condensed.Any() ? condensed : properties;
        }

        private static bool IsCondensed(Type type, JsonProperty property)
        {
            var member = type.GetProperty(property.UnderlyingName ?? property.PropertyName, BindingFlags.Public | BindingFlags.Instance);
            return member != null && member.GetCustomAttributes(typeof(InCondensedAttribute), true).Any();
        }
    }
}
