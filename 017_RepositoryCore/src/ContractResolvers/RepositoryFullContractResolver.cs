/*
 * Writes a root entity type with all its DataMember properties, while other repository root
 * entities reached from it get only their InCondensed properties. Internal properties are left out
 * in both cases. The root type and each visited type go through the type resolver before they are
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.Common;
using Repository.Domain;
using Repository.Domain.Attributes;

namespace Repository.Core.ContractResolvers
{
    public class RepositoryFullContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;
        private readonly Type _rootType;

        public RepositoryFullContractResolver(ITypeResolver typeResolver, Type rootType)
        {
            _typeResolver = typeResolver;
            _rootType = _typeResolver.GetType(rootType);
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            objectType = _typeResolver.GetType(objectType);

            // The condensed case applies only to types that differ from the root type, do not
            // implement it as an interface, and are repository root object types. Any other type,
            // including plain nested types, takes the DataMember branch.
            if (objectType != _rootType &&
                objectType.GetInterfaces().Contains(_rootType) == false &&
                ModelRegistry.IsRepositoryRootObjectType(objectType))
            {
                return objectType.GetProperties()
                                 .Where(prop => Attribute.IsDefined(prop, typeof(InCondensedAttribute))
                                             && !Attribute.IsDefined(prop, typeof(InternalAttribute)))
                                 .Cast<MemberInfo>()
                                 .ToList();
            }
            else
            {
                return objectType.GetProperties()
                                 .Where(prop => Attribute.IsDefined(prop, typeof(DataMemberAttribute))
                                             && !Attribute.IsDefined(prop, typeof(InternalAttribute)))
                                 .Cast<MemberInfo>()
                                 .ToList();
            }
        }
    }
}
