using System;
using System.IO;
using System.Reflection;

namespace Repository.Core.Resource.Support
{
    public class PathUtil
    {
        static PathUtil()
        {
            // Default used when the Path field cannot be read through reflection.
            MaxLength = 259;

            var fi = typeof(Path).GetField("MaxPath", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);

            if (fi != null)
            {
                MaxLength = ((int)fi.GetValue(null)) - 1; // Subtract 1 in order to avoid potential issue with the NUL terminator
            }
        }

        public static int MaxLength { get; }

        public static string TruncateFileNameIfNeeded(string fileName, params string[] pathParts)
        {
            // Null or empty names are returned unchanged without checking the path length.
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            // Example: MaxLength 259 and a combined path of 200 characters leave 58 characters for
            // the name including its extension.
            var maxFileNameLength = MaxLength - Path.Combine(pathParts).Length - 1; // Another -1 for the file separator between the path and filename

            // If the filename has extension, we want to preserve it. Instead we need to cut off the
            // end of the file name without extension.
            string fileExtension = Path.GetExtension(fileName);
            if (fileExtension.Length > 0)
            {
                maxFileNameLength -= fileExtension.Length;
                fileName = Path.GetFileNameWithoutExtension(fileName);
            }

            // Thrown when the path leaves no room for at least one character of name after the
            // extension.
            if (maxFileNameLength <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(pathParts));
            }

            if ( fileName.Length > maxFileNameLength )
            {
                // Only the part before the extension is shortened, so "report.pdf" keeps ".pdf".
                fileName = fileName.Substring(0, maxFileNameLength);
            }

            return fileName + fileExtension;
        }
    }
}
