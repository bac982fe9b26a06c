using Newtonsoft.Json.Serialization;
using Repository.Domain.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.ContractResolvers
{
    //Created to enable serializing an Entity containing the private field SchemaPath and Privileges, which is needed by the WorkingSet during an import
    //It is not recommended using this constract resolver
    internal class RepositoryCompleteContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// Writes every property that is not Internal, including ones without DataMember.
        /// </summary>
        protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType
                .GetProperties()
                .Where(prop => !Attribute.IsDefined(prop, typeof(InternalAttribute)))
                .Cast<System.Reflection.MemberInfo>()
                .ToList();
        }
    }
}
