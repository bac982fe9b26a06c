/*
 * Writes other repository root entities referenced from the root type as their ID alone. The root
 * type and all other types keep their DataMember properties, minus SchemaPath and Privileges.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Repository.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.ContractResolvers
{
    /// Used by Transaction to serialize only Id
    /// Private fields are not to be returned here
    /// Fields with value for rejected situations
    /// WriteOnly fields are returned here (Why?)
    public class TransactionContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;
        private readonly Type _rootType;

        public TransactionContractResolver(ITypeResolver typeResolver, Type rootType)
        {
            _typeResolver = typeResolver;
            _rootType = _typeResolver.GetType(rootType);
        }

        protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
        {
            objectType = _typeResolver.GetType(objectType);
            // The ID branch needs the type to differ from the root type, not implement it as an
            // interface, and be a repository root object type.
            if (objectType != _rootType &&
                objectType.GetInterfaces().Contains(_rootType) == false &&
                ModelRegistry.IsRepositoryRootObjectType(objectType))
            {
                // The property must match both the ID name and the ID type in ModelRegistry; an
                // entity with no such property is written as an empty object.
                return objectType
                    .GetProperties()
                    .Where(prop => prop.Name == ModelRegistry.IDPropertyName && prop.PropertyType == ModelRegistry.IDProperty.PropertyType)
                    .Cast<System.Reflection.MemberInfo>()
                    .ToList();
            }

            // A property is dropped only when both its name and its type match SchemaPath or
            // Privileges, so a same-named property of another type is kept.
            return objectType.GetProperties()
                .Where(prop => Attribute.IsDefined(prop, typeof(System.Runtime.Serialization.DataMemberAttribute)))
                .Where(prop =>
                    (prop.Name != ModelRegistry.SchemaPathPropertyName || prop.PropertyType != ModelRegistry.SchemaPathProperty.PropertyType) &&
                    (prop.Name != ModelRegistry.PrivilegesPropertyName || prop.PropertyType != ModelRegistry.PrivilegesProperty.PropertyType))
                .Cast<System.Reflection.MemberInfo>()
                .ToList();
        }
    }
}
