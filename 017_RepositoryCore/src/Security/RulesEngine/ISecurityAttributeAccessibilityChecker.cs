using System;
using System.Reflection;
using Garvovex.RulesEngine;

namespace Repository.Core.Security.RulesEngine
{
    /// <summary>
    /// Decides which properties of a resource type rules may read: those marked
    /// [SecurityAccessible], and of those only the ones no [RulesEngineRestricted] keeps away.
    /// </summary>
    public interface ISecurityAttributeAccessibilityChecker
    {
        bool AttributeIsAccessible(Type resourceType, string propertyName, RulesEngineRestrictedAttribute restrictedAttribute);

        bool FilterByAttributes(PropertyInfo property);
    }
}
