// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Attributes.InCondensedAttribute:
// marks the properties that the condensed (list) shape of an entity carries.
using System;

namespace Garvovex.Sense.ExtendedFramework.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class InCondensedAttribute : Attribute
    {
    }
}
