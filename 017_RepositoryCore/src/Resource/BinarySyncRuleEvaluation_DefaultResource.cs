using Repository.Core.Resource.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Default values for BinarySyncRuleEvaluation, served by the generic default resource.
    /// </summary>
    internal class BinarySyncRuleEvaluation_DefaultResource : DefaultResource<global::Repository.Domain.Model.BinarySyncRuleEvaluation>, IBinarySyncRuleEvaluation_DefaultResource
    {
    }
}
