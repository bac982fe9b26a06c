/*
 * Resolves the web root folder once and caches it: a startup path wins if it is set before the
 * first read, otherwise the first read derives it from the executing assembly's location.
 */
using System.IO;
using System.Reflection;

namespace Repository.Core.StaticContent.Common
{
    public class WebRootPathProvider : IWebRootPathProvider
    {
        private string _webRootPath;

        public void SetStartupWebRootPath(string path)
        {
            // Only the first non-empty path is kept; later calls, including calls after
            // WebRootPath derived a path, are ignored.
            if (string.IsNullOrEmpty(_webRootPath))
                _webRootPath = path;
        }

        public string WebRootPath
        {
            get
            {
                if (string.IsNullOrEmpty(_webRootPath))
                {
                    var assyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    var root = new DirectoryInfo(assyLocation ?? System.AppDomain.CurrentDomain.BaseDirectory);

                    // Example: an assembly in C:\App\bin gives C:\App\Client\ with a trailing
                    // separator; at a drive root there is no parent, so Client goes under the root
                    // itself.
                    if (root.Parent != null)
                        root = root.Parent;

                    assyLocation = Path.Combine(root.FullName, "Client" + Path.DirectorySeparatorChar);

                    _webRootPath = assyLocation;
                }

                return _webRootPath;
            }
        }
    }
}
