/*
 * Reports the version number of the assembly that contains this type.
 */
namespace Repository.Core
{
    using System;
    using System.Reflection;

    public static class Component
    {
        public static Version Version => typeof(Component).Assembly.GetName().Version;
    }
}
