/*
 * Converts system rules and repository objects into audit rule and audit resource forms, and reads
 * resource properties by reflection.
 */
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Collections.Generic;
using System.Reflection;

namespace Repository.Core.Resource.Support
{
    public interface IAuditResourceSupportUtil
    {
        IEnumerable<AuditRule> GetAuditRules(IEnumerable<SystemRule> rules);

        IEnumerable<AuditResource> GetAuditResources(IEnumerable<IRepositoryObject> resources);

        /// <summary>
        /// Takes a PropertyInfo like the one GetPropertyInfo returns for a type and name, and
        /// yields that property of the resource as a string.
        /// </summary>
        string GetStringProperty(PropertyInfo property, IRepositoryObject resource);

        PropertyInfo GetPropertyInfo(System.Type type, string propertyName);
    }
}
