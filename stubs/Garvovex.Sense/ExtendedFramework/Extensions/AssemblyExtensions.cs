// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions assembly extension GetEmbeddedResource: the
// text of a resource embedded in an assembly, named relative to the assembly's name (e.g. "Database.Resources.x.json"
// in Repository.Core is the manifest resource "Repository.Core.Database.Resources.x.json").
using System.IO;
using System.Reflection;
using System.Resources;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class AssemblyExtensions
    {
        public static string GetEmbeddedResource(this Assembly assembly, string name)
        {
            var resourceName = assembly.GetName().Name + "." + name;
            using (var stream = assembly.GetManifestResourceStream(resourceName) ?? throw new MissingManifestResourceException(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
