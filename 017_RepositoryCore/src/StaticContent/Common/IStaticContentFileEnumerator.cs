using System.Collections.Generic;
using System.IO;

namespace Repository.Core.StaticContent.Common
{
    /// <summary>
    /// Lists the files on disk behind one static content reference (implemented in
    /// Repository.Communication).
    /// </summary>
    public interface IStaticContentFileEnumerator
    {
        IEnumerable<FileInfo> EnumerateFiles();
    }
}
