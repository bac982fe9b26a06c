/*
 * Reports whether a path starts with an expected folder path, ignoring case; a null, empty or
 * whitespace argument gives false.
 */
using System;

namespace Repository.Core.StaticContent
{
    public class StaticContentUtil : IStaticContentUtil
    {
        public bool IsExpectedFolder(string path, string expectedPath)
        {
            return !string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(expectedPath)
                                                                      && path.StartsWith(expectedPath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
