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
        private readonly IModelRepository<StaticContentReference> _contentReferenceRepository;
        private readonly IModelRepository<TempContent> _tempContentRepository;

        public StaticContentReferenceFinder(IModelRepository<StaticContentReference> contentReferenceRepository, IModelRepository<TempContent> tempContentRepository)
        {
            _contentReferenceRepository = contentReferenceRepository;
            _tempContentRepository = tempContentRepository;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper")]
        public IList<IStaticContentReferenceBase> FindReferences(string filePath)
        {
            // Physical references match the path exactly; other types also match as a prefix, all
            // case-insensitively.
            var references = _contentReferenceRepository.GetAll(x =>
                        x.LogicalPath.ToLower() == filePath.ToLower() ||
                        (x.StaticContentDataType != StaticContentDataTypeEnum.Physical &&
                        filePath.ToLower().StartsWith(x.LogicalPath.ToLower()))
                     ).ToList();

            // Orders matches Physical, then Link, then Adaptive; other data types are dropped.
            var results = references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.Physical)
                           .Concat(references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.Link))
                           .Concat(references.Where(f => f.StaticContentDataType == StaticContentDataTypeEnum.Adaptive)).ToList<IStaticContentReferenceBase>();

            if (results.Any())
            {
                return results;
            }

            // Temp content is searched only when no stored reference matched, and only exact
            // physical paths.
            return _tempContentRepository.GetAll(x => x.StaticContentDataType == StaticContentDataTypeEnum.Physical && x.LogicalPath.ToUpper() == filePath.ToUpper()).ToList<IStaticContentReferenceBase>();
        }
    }
}
