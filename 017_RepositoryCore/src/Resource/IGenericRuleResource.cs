using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using Repository.Localization;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Rule evaluation contract. Public = false keeps the route off the public API. The request
	/// must carry a defined context and a supported pattern, or it fails with error 211013 or
	/// 211014.
	/// </summary>
	public interface IGenericRuleResource
	{
        /// <summary>
        /// Retrieve rule evaluation responses for the requested entities
        /// </summary>
        /// <exception cref="BadRequestException">Error code 211013. Undefined pattern for GenericRuleEvaluationRequest. Context is undefined</exception>  
        /// <exception cref="BadRequestException">Error code 211014. Pattern=\"left quote\"{0}\"right quote\" is unsupported for GenericRuleEvaluationRequest</exception>  
        [RESTMethod(ID = "23b7a289-7d14-4670-ab53-16bed8c55a35", Method = HTTPMethod.POST, URITemplate = "/evaluate", BodyParameter = "evaluationRequest", Public = false)]
        List<GenericRuleEvaluationResponseItem> Evaluate(GenericRuleEvaluationRequest evaluationRequest);
    }
}
