/*
 * Finds the static content references that could serve a request path, searching stored references
 * first and temporary content only as a fallback. The result is an ordered list, so callers see
 * exact file matches before directory and client-route matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Communication.StaticContent
{
    class StaticContentReferenceFinder : IStaticContentReferenceFinder
    {
        /// <summary>
        /// Stored references, queried on every call.
        /// </summary>
        private readonly IModelRepository<StaticContentReference> _contentReferenceRepository;
        private readonly IModelRepository<TempContent> _tempContentRepository;

        public StaticContentReferenceFinder(IModelRepository<StaticContentReference> contentReferenceRepository, IModelRepository<TempContent> tempContentRepository)
        {
            _contentReferenceRepository = contentReferenceRepository;
            _tempContentRepository = tempContentRepository;
        }

        /// <summary>
        /// Prefix matching is a plain string comparison, so a Directory at "/app" also matches
        /// "/application/x". For "/app/img.png", with a File reference at that path and a Directory
        /// at "/app", both are returned, File first.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper")]
        public IList<IStaticContentReferenceBase> FindReferences(string filePath)
        {
            // File references match the path exactly; other types also match as a prefix, all
            // case-insensitively.
            var references = _contentReferenceRepository.GetAll(x =>
                        x.LogicalPath.ToLower() == filePath.ToLower() ||
                        (x.StaticContentDataType != StaticContentDataTypeEnum.File &&
                        filePath.ToLower().StartsWith(x.LogicalPath.ToLower()))
                     ).ToList();

            // Orders matches File, then Directory, then ClientRoute; other data types are dropped.
            var results = references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.File)
                           .Concat(references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.Directory))
                           .Concat(references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.ClientRoute)).ToList<IStaticContentReferenceBase>();

            if (results.Any())
            {
                return results;
            }

            // Temp content is searched only when no stored reference matched, and only exact
            // file paths.
            return _tempContentRepository.GetAll(x => x.StaticContentDataType == StaticContentDataTypeEnum.File && x.LogicalPath.ToUpper() == filePath.ToUpper()).ToList<IStaticContentReferenceBase>();
        }
    }
}
