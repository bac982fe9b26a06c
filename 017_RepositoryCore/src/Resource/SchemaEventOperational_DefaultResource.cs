using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SchemaEventOperational, served by the generic default resource.
    /// </summary>
    internal class SchemaEventOperational_DefaultResource : DefaultResource<global::Repository.Domain.Model.SchemaEventOperational>, ISchemaEventOperational_DefaultResource
    {
    }
}
