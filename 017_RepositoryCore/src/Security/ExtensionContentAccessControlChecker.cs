/*
 * Allows a static content request only when the first segment of its path names a stored
 * extension, compared case-insensitively.
 */
using System.Linq;
using Garvovex.Sense.Common.Exceptions;
using Repository.Core.StaticContent.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;

namespace Repository.Core.Security
{
    public class ExtensionContentAccessControlChecker : IExtensionContentAccessControlChecker
    {
        private readonly IModelRepository<Extension> _extensionRepository;

        public ExtensionContentAccessControlChecker(IModelRepository<Extension> extensionRepository)
        {
            _extensionRepository = extensionRepository;
        }

        /// <summary>
        /// For example, myext/js/app.js yields myext, which matches an extension named MyExt. A
        /// name with no slash throws a SecurityException rather than returning false. Each call
        /// reads all extensions through GetAll.
        /// </summary>
        public bool AllowRequest(string fileName)
        {
            var firstPathElementIndex = fileName.IndexOf('/');

            if (firstPathElementIndex < 0)
            {
                throw new SecurityException(() => QRS.repository_core_repository_common_modelrepository_forbidden);
            }

            var extensionName = fileName.Substring(0, firstPathElementIndex);

            return _extensionRepository.GetAll().Any(f => extensionName.Equals(f.Name, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
