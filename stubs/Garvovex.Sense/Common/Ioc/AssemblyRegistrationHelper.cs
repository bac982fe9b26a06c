// Stand-in for the maker's Garvovex.Sense.Common.Ioc.AssemblyRegistrationHelper: registers the concrete types of
// an assembly with Autofac as their interfaces, those marked [IoCSingleton] as single instances.
using System.Reflection;
using Autofac;
using Garvovex.Sense.Common.Ioc.Attributes;

namespace Garvovex.Sense.Common.Ioc
{
    public static class AssemblyRegistrationHelper
    {
        public static void RegisterWith(Assembly assembly, ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(assembly)
                .Where(type => !IsSingleton(type))
                .AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(assembly)
                .Where(IsSingleton)
                .AsImplementedInterfaces()
                .SingleInstance();
        }

        private static bool IsSingleton(System.Type type)
        {
            return type.GetCustomAttribute<IoCSingletonAttribute>(false) != null;
        }
    }
}
