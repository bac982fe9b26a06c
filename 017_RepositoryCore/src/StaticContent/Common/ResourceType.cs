/*
 * Describes a resource by content type, a binary flag and extra HTTP headers, kept in a
 * case-insensitive dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Repository.Core.StaticContent.Common
{
    public class ResourceType
    {
        public ResourceType(string contentType, bool isBinary, IDictionary<string, string> customHttpHeaders = null)
        {
            ContentType = contentType;
            IsBinary    = isBinary;

            // A null header argument yields an empty dictionary, so CustomHttpHeaders is never
            // null; input keys that differ only by case make ToDictionary throw.
            CustomHttpHeaders = customHttpHeaders?.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase) ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public string                ContentType { get; private set; }
        public bool                  IsBinary    { get; private set; }
        public IDictionary<string, string> CustomHttpHeaders { get; private set; }
    }
}
