/*
 * Declares what a static content seeder relies on: updating an existing reference from a new one,
 * copying default content from a source folder into a named content library and getting back the
 * created references, making a file name unique within a library, and reading a file size through
 * a Try call that returns whether a size was found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Core.StaticContent;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding.Support
{
    public interface IStaticContentSeederSupport
    {
        void UpdateReference(StaticContentReference newItem, StaticContentReference existingItem);
        IList<StaticContentReference> CopyAndCreateContent(string contentLibraryName, IEnumerable<SeededDefaultContent> contentToAdd, string sourceFolder);
        string CreateUniqueFileName(string originalFilename, string contentLibraryName);
        bool TryCalculateFileSize(string dataLocation, out long size);
    }
}
