/*
 * Lists or runs custom resource providers, each kept as a subfolder of a configured provider root
 * that holds a provider.dll. With no provider name, GetCustom returns the names of those
 * subfolders. With a name, it checks that the resolved path stays under the root, loads the
 * assembly, and builds its exported type named Provider through a parameterless constructor, cast
 * to IConfigurationSystem. It then asks that object for config with a string of the form
 * "userId;userDirectory;systemRoot[;args]". Any exception raised in that second branch is returned
 * as the result object rather than thrown.
 */
using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Repository.Core.Resource
{
    internal class CustomResource : ICustomResource
    {
        private readonly IUserContext _userContext;
        private readonly string _providerRoot;
        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        public CustomResource(IUserContext userContext, IRepositoryFolderInformation repositoryFolderInformation)
        {
            _userContext = userContext;
            _repositoryFolderInformation = repositoryFolderInformation;
            // The root is copied once here, so later changes to the folder information's property
            // are not seen by this instance.
            _providerRoot = _repositoryFolderInformation.CustomResourceProviderFolder;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom")]
        public object GetCustom(string provider = null, string args = null)
        {
            if (provider == null)
            {
                // Path.GetFileName reduces each directory to its folder name, so root\Alpha yields
                // "Alpha". Folders without provider.dll are left out. This listing sits outside
                // the try block, so its exceptions propagate to the caller.
                var providers = Directory.GetDirectories(_providerRoot).Where(dir => File.Exists(Path.Combine(dir, "provider.dll"))).Select(Path.GetFileName).ToList();
                return providers.ToArray();
            }

            try
            {
                var providerPath = Path.Combine(_providerRoot, provider, "provider.dll");
                var fileInfo = new FileInfo(providerPath);
                // A provider containing relative segments fails this check: "..\x" gives
                // root\..\x\provider.dll, and the normalized FullName drops the "..". The check
                // also fails whenever the root is not already a full, normalized path.
                if (string.Compare(providerPath, fileInfo.FullName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new ValidationFailedException(() => "Illegal path");
                }
                // The trailing separator makes the prefix test match whole folder names, so a
                // sibling folder such as root2 does not count as lying under root.
                var rootPath = Path.GetFullPath(_providerRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (Path.IsPathRooted(provider) || !fileInfo.FullName.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ValidationFailedException(() => "Illegal path");
                }
                var assembly = Assembly.LoadFrom(Path.Combine(_providerRoot,provider,"provider.dll"));

                // First throws if no exported type is named Provider. GetConstructor returns null
                // without a public parameterless constructor, which makes Invoke throw. A failed
                // cast also throws. All of these reach the catch below.
                var configurationSystem = (IConfigurationSystem)assembly.GetExportedTypes()
                           .First(t => t.Name == "Provider")
                           .GetConstructor(new Type[] { })
                           .Invoke(new object[] { });

                var s = string.Format( CultureInfo.InvariantCulture, "{0};{1};{2}", _userContext.UserId, _userContext.UserDirectory,_repositoryFolderInformation.SystemRootFolder);

                if (args != null)
                    s += ";" + args;

                return configurationSystem.GetConfig(s);
            }

            catch (Exception e)
            {
                // Failures come back as the Exception object itself, so callers have to inspect
                // the returned value's type.
                return e;
            }
        }
    }

}
