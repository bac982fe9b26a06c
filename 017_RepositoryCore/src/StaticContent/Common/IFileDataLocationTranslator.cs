/*
 * Declares mapping a stored data location, or a relative script log location, to a path on disk.
 */
using Repository.Core.Util;
using System.IO;

namespace Repository.Core.StaticContent.Common
{
    public interface IFileDataLocationTranslator
    {
        string GetDataLocationOnDisk(string dataLocation);
        string GetScriptLogLocationOnDisk(string relativeLocation);
    }
}
