/*
 * Declares unzipping a file into a destination folder, with no password unless one is given and
 * deleteZipFile defaulting to true, plus a check of a content size against the space at a path on
 * disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Ionic.Zip;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.IO;
using Repository.Core.Exceptions;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.StaticContent
{
    public interface IZipUtil
    {
        void UnzipFile(string filePath, string destinationFolder, string password = null, bool deleteZipFile = true);
        bool IsContentSizeLessThanHalfAvailable(long sizeOfContent, string pathOnDisk);
    }
}
