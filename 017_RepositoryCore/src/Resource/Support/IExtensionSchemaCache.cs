/*
 * Caches extension schemas keyed by string for a given set of extensions, with the invalidation
 * that ICacheApi provides.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IExtensionSchemaCache : ICacheApi
    {
        Dictionary<string, object> GetSchemas(IEnumerable<Extension> extensions);
    }
}
