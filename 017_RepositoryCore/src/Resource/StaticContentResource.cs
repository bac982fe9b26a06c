/*
 * Lists the paths of static content visible under a logical folder path. Matching content
 * references are gathered, plus temporary content when the path is the root or the temp content
 * folder. File-type references are expanded by walking their on-disk files with an enumerator made
 * for each reference. Other references contribute their external path as is. The result is a
 * de-duplicated list of forward-slash paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Repository.Core.Resource
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Garvovex.Sense.Common.Logging;
    using global::Repository.Core.StaticContent.Common;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository.Common;

    internal class StaticContentResource : IStaticContentResource
    {
        /// <summary>
        /// Builds a file enumerator for one reference and is called once per file-type reference.
        /// </summary>
        private readonly Func<IStaticContentReferenceBase, IStaticContentFileEnumerator> _enumeratorProvider;

        private readonly IModelRepository<StaticContentReference> _staticContentRefsRepository;

        private readonly IModelRepository<TempContent> _tempContentRepository;

        private readonly IFileDataLocationTranslator _fileDataLocationTranslator;

        private const string ROOT = "/";

        private const string TEMP_CONTENT_PATH = "/tempcontent/";

        public StaticContentResource(Func<IStaticContentReferenceBase, IStaticContentFileEnumerator> enumeratorProvider, IModelRepository<StaticContentReference> staticContentRefsRepository, IModelRepository<TempContent> tempContentRepository, IFileDataLocationTranslator fileDataLocationTranslator)
        {
            _enumeratorProvider = enumeratorProvider;
            _staticContentRefsRepository = staticContentRefsRepository;
            _tempContentRepository = tempContentRepository;
            _fileDataLocationTranslator = fileDataLocationTranslator;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper")]
        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public List<EnumeratedFile> EnumerateFiles(string path)
        {
            // A null path throws here. The path is normalised to forward slashes, upper case and a
            // trailing slash, so a path such as \img becomes /IMG/.
            path = path.Replace('\\', '/').ToUpper();
            if (!path.EndsWith(ROOT, StringComparison.OrdinalIgnoreCase))
            {
                path += ROOT;
            }

            // Data-type references are excluded. A reference matches when its upper-cased logical
            // path lies under the requested path or the requested path lies under it; for /IMG/,
            // both /IMG/ICONS/ and / match.
            IEnumerable<IStaticContentReferenceBase> staticContents = _staticContentRefsRepository.GetAll(
                f => f.StaticContentDataType != StaticContentDataTypeEnum.Data &&
                    (f.LogicalPath.ToUpper().StartsWith(path) || path.StartsWith(f.LogicalPath.ToUpper())));

            // The path is already upper case here, which is why it is compared with the lower-case
            // temp content path ignoring case.
            if (IsTempContentRelevant(path))
            {
                var tempContentList = _tempContentRepository.GetAll(
                    f => f.StaticContentDataType != StaticContentDataTypeEnum.Data &&
                        (f.LogicalPath.ToUpper().StartsWith(path) || path.StartsWith(f.LogicalPath.ToUpper())));
                staticContents = staticContents.Concat(tempContentList);
            }

            // For file-type references the on-disk data location plus a trailing backslash is cut
            // from each file's full name and the rest is appended to the external path, e.g.
            // "C:\data\" and "C:\data\img\a.png" give ExternalPath + "img\a.png", and a file that is the
            // data location itself gives ExternalPath. Other references give their external path
            // alone. Duplicates are dropped ignoring case after slashes are normalised.
            var enumeratedFiles = staticContents
            .Where(s => s.StaticContentDataType == StaticContentDataTypeEnum.File)
                .SelectMany(f => _enumeratorProvider(f).EnumerateFiles().Select(x => f.ExternalPath + x.FullName.Substring(Math.Min(x.FullName.Length, AddEndingSlash(_fileDataLocationTranslator.GetDataLocationOnDisk(f.DataLocation)).Length))))
            .Concat(staticContents
                .Where(s => s.StaticContentDataType != StaticContentDataTypeEnum.File)
                .Select(s => s.ExternalPath))
            .Select(f => f.Replace('\\', '/'))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Select(s => new EnumeratedFile { Path = s });
            return enumeratedFiles
            .ToList();
        }

        private static bool IsTempContentRelevant(string path)
        {
            return ROOT.Equals(path) || TEMP_CONTENT_PATH.Equals(path, StringComparison.OrdinalIgnoreCase);
        }

        private static string AddEndingSlash(string path)
        {
            // Makes the prefix length used in EnumerateFiles include one trailing backslash. A
            // path already ending in one is returned unchanged.
            if (!path.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                path += "\\";
            }

            return path;
        }
    }
}
