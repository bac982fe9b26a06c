using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for PrintingService, served by the generic default resource.
    /// </summary>
    internal class PrintingService_DefaultResource : DefaultResource<global::Repository.Domain.Model.PrintingService>, IPrintingService_DefaultResource
    {
    }
}
