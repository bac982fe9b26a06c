using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Seeding.Support
{
    /// <summary>
    /// Provides an interface for the ExtensionSeedingSupport class.
    /// </summary>
    public interface IExtensionSeedingSupport
    {
        /// <summary>
        /// Rewrites the references to dir in an extensions config.js and *.qext to file(s).
        /// Injects new references to the resource URIs of previously seeded extensions by searching the database.
        /// </summary>
        /// <param name="referencesToConvert">The references to convert.</param>
        /// <returns></returns>
        List<StaticContentReference> ExtensionStaticContentRefsDirToFile(IEnumerable<StaticContentReference> referencesToConvert);
    }
}
