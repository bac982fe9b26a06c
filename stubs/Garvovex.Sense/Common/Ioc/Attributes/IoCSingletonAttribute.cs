// Stand-in for the maker's Garvovex.Sense.Common.Ioc.Attributes.IoCSingletonAttribute: marks a class that
// AssemblyRegistrationHelper registers as a single instance.
using System;

namespace Garvovex.Sense.Common.Ioc.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class IoCSingletonAttribute : Attribute
    {
    }
}
