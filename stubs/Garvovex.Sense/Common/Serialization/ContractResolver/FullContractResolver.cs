// Stand-in for the maker's full contract resolver and type resolver (Garvovex.Sense.Common.Serialization
// .ContractResolver): the full JSON form of an object of the root type, with runtime types (for example Entity
// Framework proxies) mapped to the types they stand for.
using System;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Serialization.ContractResolver
{
    /// <summary>Maps a dynamic proxy type to its base type; other types stay as they are.</summary>
    public class TypeResolver : ITypeResolver
    {
        public Type GetType(Type type)
        {
            return type?.Namespace == "System.Data.Entity.DynamicProxies" ? type.BaseType : type;
        }
    }

    public class FullContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;

        public FullContractResolver(ITypeResolver typeResolver, Type rootType = null, bool isNotification = false)
        {
            _typeResolver = typeResolver;
            RootType = rootType;
            IsNotification = isNotification;
        }

        public Type RootType { get; }

        public bool IsNotification { get; }

        public override JsonContract ResolveContract(Type type)
        {
            return base.ResolveContract(_typeResolver?.GetType(type) ?? type);
        }
    }
}
