using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for App, served by the generic default resource.
    /// </summary>
    internal class App_DefaultResource : DefaultResource<global::Repository.Domain.Model.App>, IApp_DefaultResource
    {
    }
}
