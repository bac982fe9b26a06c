using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for SchemaEvent, served by the generic default resource.
    /// </summary>
    internal class SchemaEvent_DefaultResource : DefaultResource<global::Repository.Domain.Model.SchemaEvent>, ISchemaEvent_DefaultResource
    {
    }
}
