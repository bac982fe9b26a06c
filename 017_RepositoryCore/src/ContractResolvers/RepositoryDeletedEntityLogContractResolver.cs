/*
 * Chooses the members to serialize for each type, keeping the root type whole while reducing other
 * repository root entities it reaches to identifying members.
 */
using Newtonsoft.Json.Serialization;
using Garvovex.Sense.Common;
using Repository.Domain;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Repository.Core.ContractResolvers
{
    public class RepositoryDeletedEntityLogContractResolver : DefaultContractResolver
    {
        private readonly ITypeResolver _typeResolver;
        private readonly Type _rootType;

        public RepositoryDeletedEntityLogContractResolver(ITypeResolver typeResolver, Type rootType)
        {
            _typeResolver = typeResolver;
            // The root type is passed through the type resolver, as each object type is later, so
            // comparisons use resolved types.
            _rootType = _typeResolver.GetType(rootType);
        }
        protected override System.Collections.Generic.List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
        {
            objectType = _typeResolver.GetType(objectType);
            // A type counts as a referenced entity when it is not the root type, does not
            // implement the root type as an interface, and is a repository root object type.
            if (objectType != _rootType &&
                objectType.GetInterfaces().Contains(_rootType) == false &&
                ModelRegistry.IsRepositoryRootObjectType(objectType))
            {
                // Such entities keep only Key properties and SchemaPath.
                return objectType.GetProperties()
                    .Where(property => Attribute.IsDefined(property, typeof(KeyAttribute)) ||
                                        property.Name == "SchemaPath"
                    )
                    .Cast<System.Reflection.MemberInfo>()
                    .ToList();
            }
            // Everything else keeps all properties not marked NotMapped, and keeps SchemaPath even
            // when it is marked.
            return objectType.GetProperties()
                    .Where(property =>
                        !Attribute.IsDefined(property, typeof(NotMappedAttribute)) ||
                        property.Name == "SchemaPath"
                    )
                    .Cast<System.Reflection.MemberInfo>()
                    .ToList();
        }
    }
}
