/*
 * Declares a single operation that updates file references from a static content reference,
 * optionally with a source file.
 */
using Repository.Domain.Model;
using System.IO;

namespace Repository.Core.Synchronization.Static
{
    public interface IStaticContentFileReferenceManager
    {
        void UpdateFileReferences(StaticContentReference sourceReference, FileInfo sourceFile = null);
    }
}
