using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Garvovex.Sense.IO;


namespace Repository.Communication.StaticContent
{
    /// <summary>
    /// The cache of loaded front-end index.html files with client routes.
    /// The cached item structure is array of strings, containing html start, followed by the base url, followed by the rest of html
    /// </summary>
    internal class ClientRouteCache : IClientRouteCache
    {
        /// <summary>
        /// Matches the relative base address placeholder, ignoring case and allowing whitespace
        /// inside it.
        /// </summary>
        private const string BASE_URL_PATTERN = @"<\?qv\s+RelativeBaseURL\s*\?>";

        public string GetIndexFile(IFileInformation resource, string baseUrl)
        {
            // try to get cached resource first, if not found, cache the resource
            string fileFullName = resource.FullName;
            string[] splitRoute;

            // Keyed by full file name ignoring case. Once a file is cached, it is not read again
            // for the life of this object.
            if (!TryGetValue(fileFullName, out splitRoute))
            {
                // Reads as UTF-8 unless a byte order mark says otherwise.
                using (StreamReader streamReader = new StreamReader(resource.OpenRead(), Encoding.UTF8, true))
                {
                    splitRoute = Regex.Split(streamReader.ReadToEnd(), BASE_URL_PATTERN, RegexOptions.IgnoreCase);
                }

                // Two requests that miss at once may both read the file, and the last result is
                // kept.
                Add(fileFullName, splitRoute);
            }

            // Joining puts baseUrl at every placeholder, so a file split into three parts gets two
            // copies.
            return splitRoute == null ? string.Empty : string.Join(baseUrl, splitRoute);
        }

        private readonly ConcurrentDictionary<string, string[]> _clientRoutes = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        private bool TryGetValue(string fullName, out string[] splitRoute)
        {
            return _clientRoutes.TryGetValue(fullName, out splitRoute);
        }

        private void Add(string fullName, string[] splitRoute)
        {
            _clientRoutes.AddOrUpdate(fullName,
                splitRoute,
                (key, oldValue) => splitRoute);
        }
    }
}
