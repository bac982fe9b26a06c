// Stand-in for the maker's Garvovex.RulesEngine.SecurityAccessibleAttribute: marks the properties
// that security rules may read on a resource or user.
using System;

namespace Garvovex.RulesEngine
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, Inherited = true)]
    public sealed class SecurityAccessibleAttribute : Attribute
    {
    }
}
