/*
 * Filters requested resource names to those allowed and evaluates security rules by request or by
 * id, passing useContext to both evaluations.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface ISecurityRuleResourceSupport
    {
        List<string> GetAllowedResources(string[] desiredResources);

        List<SecurityRuleEvaluationResponseItem> Evaluate(SecurityRuleEvaluationRequest evaluationRequest,
            bool useContext);

        List<SecurityRuleEvaluationByIdResponseItem> EvaluateById(SecurityRuleEvaluationByIdRequest evaluationByIdRequest,
            bool useContext);
    }
}
