/*
 * Decides whether rules may read a named property of a resource type. The property needs a
 * SecurityAccessible attribute and no RulesEngineRestricted attribute.
 */
using System;
using System.Reflection;
using Garvovex.RulesEngine;

namespace Repository.Core.Security.RulesEngine
{
    internal class SecurityAttributeAccessibilityChecker : ISecurityAttributeAccessibilityChecker
    {
        public bool AttributeIsAccessible(Type resourceType, string propertyName, RulesEngineRestrictedAttribute restrictedAttribute)
        {
            var property = resourceType.GetProperty(propertyName);
            // Example: passing a restricted attribute, or naming no public property called
            // propertyName, yields false before FilterByAttributes runs.
            return restrictedAttribute == null && property != null && FilterByAttributes(property);
        }

        public bool FilterByAttributes(PropertyInfo property)
        {
            return property.GetCustomAttribute<SecurityAccessibleAttribute>(true) != null;
        }
    }
}
