using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for Selection, served by the generic default resource.
    /// </summary>
    internal class Selection_DefaultResource : DefaultResource<global::Repository.Domain.Model.Selection>, ISelection_DefaultResource
    {
    }
}
