// Stand-in for the maker's Garvovex.Sense.Common.Wrappers file and assembly wrappers: the file system and
// assembly loading calls of the plug-in loader, behind members that can be substituted.
using System.IO;
using System.Reflection;

namespace Garvovex.Sense.Common.Wrappers
{
    public class FileAdapter
    {
        public virtual string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public virtual string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public virtual bool DirExists(string path)
        {
            return Directory.Exists(path);
        }

        public virtual string[] GetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern);
        }
    }

    public interface IAssemblyFactory
    {
        Assembly LoadFrom(string assemblyFile);
    }

    public class AssemblyFactory : IAssemblyFactory
    {
        public Assembly LoadFrom(string assemblyFile)
        {
            return Assembly.LoadFrom(assemblyFile);
        }
    }
}
