/*
 * Converts between request virtual paths and the entry names used inside a zip archive.
 */
using System;

namespace Repository.Communication.VirtualPathProvider
{
    internal static class Util
    {
        /// <summary>
        /// Known prefixes are stripped in this order, so "/qvajaxzfc/a/b.js" as a file becomes
        /// "a/b.js", and "/qvajax/img" as a directory becomes "img/". A result that does not start
        /// with '/' is returned unchanged, with no trailing slash added.
        /// </summary>
        internal static string VirtualPathToZipPath(string virtualPath, bool isFile)
        {
            if (virtualPath.StartsWith("/qvajaxzfc", StringComparison.OrdinalIgnoreCase))
                virtualPath = virtualPath.Substring("/qvajaxzfc".Length);
            if (virtualPath.StartsWith("qvajaxzfc", StringComparison.OrdinalIgnoreCase))
                virtualPath = virtualPath.Substring("qvajaxzfc".Length);
            if (virtualPath.StartsWith("/qvajax", StringComparison.OrdinalIgnoreCase))
                virtualPath = virtualPath.Substring("/qvajax".Length);
            if (virtualPath[0] != '/')
                return virtualPath;
            if (!isFile)
                return virtualPath.Substring(1) + "/";
            return virtualPath.Substring(1);
        }

        /// <summary>
        /// Puts back the leading slash, so "a/b.js" becomes "/a/b.js".
        /// </summary>
        internal static string ZipPathToVirtualPath(string zipPath)
        {
            return "/" + zipPath;
        }
    }
}
