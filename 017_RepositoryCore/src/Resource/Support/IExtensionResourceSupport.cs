/*
 * Creates, installs and removes extensions. It covers an empty extension with schema content,
 * extensions added from a path with an optional password, deletion by name, and a schema
 * dictionary keyed by string.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IExtensionResourceSupport
    {
        Extension CreateEmptyExtensionWithSchema(string extensionName, string content, bool appendPrivileges = false);

        /// <summary>
        /// Returns a list of extensions from the one path.
        /// </summary>
        List<Extension> Add(string path, string password = null, bool appendPrivileges = false);

        void DeleteByName(string extensionName);

        void CreateExtension(string extensionName, bool appendPrivileges, List<Extension> installedExtensions, string sourceDirectory, bool sourceIsZip = false, System.Guid extensionId = default(System.Guid));

        Dictionary<string, object> GetSchemas();
    }
}
