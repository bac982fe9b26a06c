// Stand-in for the maker's Garvovex.Sense.Common.AssemblyGeneration: compiles C# source into an in-memory assembly
// (CodeDom, as Mono provides it) and adds registrations to the running Autofac container.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Microsoft.CSharp;

namespace Garvovex.Sense.Common.AssemblyGeneration
{
    public static class Compiler
    {
        public static Assembly SystemAssembly => typeof(Uri).Assembly;

        public static Assembly SystemCoreAssembly => typeof(Enumerable).Assembly;

        public static Assembly GenerateAssembly(IEnumerable<Assembly> referencedAssemblies, params string[] sources)
        {
            using (var provider = new CSharpCodeProvider())
            {
                var parameters = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
                parameters.ReferencedAssemblies.Add(typeof(object).Assembly.Location);
                foreach (var location in referencedAssemblies.Select(assembly => assembly.Location).Distinct())
                {
                    if (!parameters.ReferencedAssemblies.Contains(location))
                        parameters.ReferencedAssemblies.Add(location);
                }

                var results = provider.CompileAssemblyFromSource(parameters, sources);
                if (results.Errors.HasErrors)
                {
                    var errors = string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(error => !error.IsWarning).Select(error => error.ToString()));
                    throw new InvalidOperationException("Generated code did not compile: " + errors);
                }
                return results.CompiledAssembly;
            }
        }
    }

    /// <summary>Adds registrations to a container that is already built.</summary>
    public interface IContainerUpdater
    {
        void UpdateContainer(Action<ContainerBuilder> register);
    }

    public class ContainerUpdater : IContainerUpdater
    {
        private readonly ILifetimeScope _container;

        public ContainerUpdater(ILifetimeScope container)
        {
            _container = container;
        }

        public void UpdateContainer(Action<ContainerBuilder> register)
        {
            var builder = new ContainerBuilder();
            register(builder);
#pragma warning disable 618
            builder.Update(_container.ComponentRegistry);
#pragma warning restore 618
        }
    }
}
