using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// Can search for references (eg all references on a web page).
    /// </summary>
    public interface IStaticContentReferenceFinder
    {
        /// <summary>
        /// Finds all references at the file at the specified relative path.
        /// </summary>
        /// <param name="filePath">The relative path to the file.</param>
        /// <returns>A list of references, including the relative path.</returns>
        IList<IStaticContentReferenceBase> FindReferences(string filePath);
    }
}
