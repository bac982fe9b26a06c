// Stand-in for the maker's Garvovex.Sense.Common.Ioc.IoCContainer: builds the program's Autofac container from the
// injection modules of the program's own assemblies (the entry assembly first, then each "<entry name>.*.dll" beside
// it, each after the assemblies it references, so a part's registrations override the maker defaults that the
// program's start-up module loads and those of the parts it builds on), plus the maker's HTTP server module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Garvovex.Sense.Common.Communication.Server;

namespace Garvovex.Sense.Common.Ioc
{
    public static class IoCContainer
    {
        public static IContainer CreateContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<HttpServerModule>();
            builder.RegisterModule<CommonModule>();
            foreach (var module in ProgramAssemblies().SelectMany(ModuleTypes))
            {
                builder.RegisterModule((IModule)Activator.CreateInstance(module));
            }
            return builder.Build();
        }

        private static IEnumerable<Assembly> ProgramAssemblies()
        {
            var entry = Assembly.GetEntryAssembly();
            yield return entry;
            var folder = Path.GetDirectoryName(entry.Location);
            var prefix = entry.GetName().Name + ".";
            var parts = Directory.GetFiles(folder, prefix + "*.dll")
                .OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => Assembly.Load(AssemblyName.GetAssemblyName(file)))
                .ToList();
            while (parts.Count > 0)
            {
                var next = parts.FirstOrDefault(part => !parts.Any(other => References(part, other))) ?? parts[0];
                parts.Remove(next);
                yield return next;
            }
        }

        private static bool References(Assembly assembly, Assembly other)
        {
            return assembly != other && assembly.GetReferencedAssemblies().Any(name => name.Name == other.GetName().Name);
        }

        private static IEnumerable<Type> ModuleTypes(Assembly assembly)
        {
            return assembly.GetTypes()
                .Where(type => type.IsPublic && !type.IsAbstract && typeof(IModule).IsAssignableFrom(type) &&
                               type.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(type => type.FullName, StringComparer.Ordinal);
        }
    }
}
