/*
 * Lifecycle contract for stored model objects: creation and modification stamps, an identify step,
 * initialization, deletion, and lookups returning property values as a string map, related and
 * referenced object ids, and security-related entities as type and id pairs. ModifyDate defaults
 * to ModifyDateFlag.ModifiedDate, value 0, which OverrideModifyDate also names.
 * IdentifiedInternally is read-only here.
 */
using System;
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model.Interfaces
{
    public interface IPersistableObject : IModelObject, IResourceObject
    {       
        DateTime CreatedDate { get; set; }
        DateTime ModifiedDate { get; set; }
        string ModifiedByUserName { get; set; }
        bool IdentifiedInternally { get; }
        bool ImpactSecurityAccess { get; set; }

        void Identify();
        void Init(bool initOptional);
        void ModifyDate(DateTime modifiedDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate);
        void ModifyUserName(string modifiedByUserName);
        void Delete();
        IDictionary<string, string> GetPropertyValues();
        Guid GetRelatedObjectID(string propertyName);
        Guid GetSingleReferenceID(string referenceName);
        List<Tuple<Type, Guid>> GetSecurityRelatedEntities();
    }
}
