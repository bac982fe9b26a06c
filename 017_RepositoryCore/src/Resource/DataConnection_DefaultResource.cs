using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for DataConnection, served by the generic default resource.
    /// </summary>
    internal class DataConnection_DefaultResource : DefaultResource<global::Repository.Domain.Model.DataConnection>, IDataConnection_DefaultResource
    {
    }
}
