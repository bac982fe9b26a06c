using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for TermsAcceptance, served by the generic default resource.
    /// </summary>
    internal class TermsAcceptance_DefaultResource : DefaultResource<global::Repository.Domain.Model.TermsAcceptance>, ITermsAcceptance_DefaultResource
    {
    }
}
