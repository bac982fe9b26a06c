/*
 * Declares one Execute call over a sequence of FileSystemRequest items.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Common
{
    public interface IFileSystemRequestManager
    {
        void Execute(IEnumerable<FileSystemRequest> requests);
    }
}
