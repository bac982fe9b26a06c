using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource.Support
{
    /// <summary>
    /// Maps repository objects and system rules onto the lightweight audit shapes. Name lookups go
    /// through reflection, so they work for any repository object type without a shared Name
    /// member.
    /// </summary>
    public class AuditResourceSupportUtil : IAuditResourceSupportUtil
    {
        /// <summary>
        /// Creates AuditRule from SystemRule
        /// </summary>
        /// <param name="rules">SystemRules.</param>
        /// <returns>Collection of AuditRule.</returns>
        public IEnumerable<AuditRule> GetAuditRules(IEnumerable<SystemRule> rules)
        {
            return rules.Select(x => new AuditRule { Id = x.ID, Name = x.Name, Actions = x.Actions, Disabled = x.Disabled });
        }

        /// <summary>
        /// Creates AuditResource from IRepositoryObject.
        /// </summary>
        /// <param name="resources">IRepository Objects.</param>
        /// <returns>Collection On Audit Resources.</returns>
        public IEnumerable<AuditResource> GetAuditResources(IEnumerable<IRepositoryObject> resources)
        {
            // The property is looked up on the runtime type, not on IRepositoryObject, so a
            // derived type's Name is found. A type with no string Name gives an empty string
            // rather than null or an exception.
            return resources.Select(x => new AuditResource { Id = x.ID, Name = GetStringProperty(GetPropertyInfo(x.GetType(), "Name"), x) });
        }

        /// <summary>
        /// Gets string property.
        /// </summary>
        /// <param name="resource">Repo Object.</param>
        /// <param name="type">Repo Object type.</param>
        /// <param name="propertyName">Name of Property.</param>
        /// <returns>Property value, else returns empty string.</returns>
        public string GetStringProperty(IRepositoryObject resource, Type type, string propertyName)
        {
            var prop = GetPropertyInfo(type, propertyName);

            // A property that exists but is not a string yields an empty string, so the cast below
            // never throws on a type mismatch.
            if (prop == null || prop.PropertyType != typeof(string))
            {
                return string.Empty;
            }

            return (string)prop.GetValue(resource, null);
        }

        /// <summary>
        /// Gets property information.
        /// </summary>
        /// <param name="type">Repo Object type.</param>
        /// <param name="propertyName">Name of The Property.</param>
        /// <returns>Property information of matched propertyName, else returns null.</returns>
        public System.Reflection.PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            // The match ignores case, so "name" and "Name" both resolve. If several properties
            // differ only by case, the first one returned by GetProperties wins, and that order is
            // not fixed.
            return type.GetProperties()
                  .FirstOrDefault(f => string.Compare(f.Name, propertyName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Gets string property.
        /// </summary>
        /// <param name="property">Property Info.</param>
        /// <param name="resource">Repo Object.</param>
        /// <returns>Property value, else returns empty string.</returns>
        public string GetStringProperty(System.Reflection.PropertyInfo property, IRepositoryObject resource)
        {
            // The same rule as the overload above: a null or non-string property gives an empty
            // string, never null from this branch.
            if (property == null || property.PropertyType != typeof(string))
            {
                return string.Empty;
            }

            return (string)property.GetValue(resource, null);
        }
    }
}
