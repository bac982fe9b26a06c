/*
 * Keeps DataMember, non-Internal properties for the root type and for non-entity types, and cuts
 * other repository root entities down to their InCondensed, non-Internal properties. Two extra
 * switches can keep referenced entities whole.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.ExtendedFramework.Attributes;
using Garvovex.Sense.Common;
using Repository.Domain;
using Repository.Domain.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Repository.Core.ContractResolvers
{
    public class RepositoryJsonRpc2FullContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;
        /// <summary>
        /// When true, no type is condensed, so referenced entities are written with all their
        /// DataMember properties.
        /// </summary>
        private readonly bool _isNotification;
        private readonly Type _rootType;

        public RepositoryJsonRpc2FullContractResolver(ITypeResolver typeResolver, Type rootType, bool isNotification = false)
        {
            _typeResolver = typeResolver;
            _rootType = _typeResolver.GetType(rootType);
            _isNotification = isNotification;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            objectType = _typeResolver.GetType(objectType);

            // Condensing also needs the type to lack JsonRpc2Member and the resolver not to be
            // built for a notification. A type carrying that attribute is always written in full.
            if (objectType != _rootType &&
                objectType.GetInterfaces().Contains(_rootType) == false &&
                !IsJsonRpc2(objectType) && !_isNotification &&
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

        /// <summary>
        /// Attribute.GetCustomAttribute with these arguments also searches base types, so an
        /// inherited attribute counts too.
        /// </summary>
        private bool IsJsonRpc2(Type type) => Attribute.GetCustomAttribute(type, typeof(JsonRpc2MemberAttribute)) != null;
    }
}
