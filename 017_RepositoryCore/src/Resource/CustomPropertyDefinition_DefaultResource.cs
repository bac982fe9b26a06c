using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for CustomPropertyDefinition, served by the generic default resource.
    /// </summary>
    internal class CustomPropertyDefinition_DefaultResource : DefaultResource<global::Repository.Domain.Model.CustomPropertyDefinition>, ICustomPropertyDefinition_DefaultResource
    {
    }
}
