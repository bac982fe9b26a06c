// Stand-in for the maker's Garvovex.Sense.ExtendedFramework.Extensions assembly extensions GetBuildVersion, GetBuildDate and GetEmbeddedResource: the
// text of a resource embedded in an assembly, named relative to the assembly's name (e.g. "Database.Resources.x.json"
// in Repository.Core is the manifest resource "Repository.Core.Database.Resources.x.json").
using System;
using System.Globalization;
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

        /// <summary>The assembly's file version, or its assembly version when it carries none.</summary>
        public static string GetBuildVersion(this Assembly assembly)
        {
            var fileVersion = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
            return fileVersion != null ? fileVersion.Version : assembly.GetName().Version.ToString();
        }

        /// <summary>When the assembly file was built (its last write time, UTC), in the given format.</summary>
        public static string GetBuildDate(this Assembly assembly, string format)
        {
            return File.GetLastWriteTimeUtc(assembly.Location).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
