/*
 * Declares a web root path that is set once at startup and read through WebRootPath.
 */
using System.IO;
using System.Reflection;

namespace Repository.Core.StaticContent.Common
{
    public interface IWebRootPathProvider
    {
        void SetStartupWebRootPath(string path);
        string WebRootPath { get; }
    }
}
