using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for TableDefinition, served by the generic default resource.
    /// </summary>
    internal class TableDefinition_DefaultResource : DefaultResource<global::Repository.Domain.Model.TableDefinition>, ITableDefinition_DefaultResource
    {
    }
}
