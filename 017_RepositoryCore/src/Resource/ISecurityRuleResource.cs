using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	/// <summary>
	/// Security rule queries and evaluation. Evaluate and EvaluateById are the only routes here
	/// marked Public = false, and both take useContext from the query, defaulting to false.
	/// GetAttributeValues defaults limit to -1 and selection to Guid.Empty when the query leaves
	/// them out. The method parameter appendprivileges is lower case, to match its template
	/// placeholder {appendprivileges}. GetAllowedResources takes a string array from the body; its
	/// doc says an empty array gives an empty list. ResetCache is a POST without a body or
	/// parameters.
	/// </summary>
	public interface ISecurityRuleResource
	{
		/// <summary>
		/// Returns all attributes that are accessible by the current user for the given resource.
		/// </summary>
		/// <param name="resourceType">Type of resource: App, AppMetadata, etc.</param>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/accessibleattributes?resourcetype={resourceType}",ID = "51ac8cb6-954b-45cc-93bd-d3bb0119309a")]
		List<string> GetAccessibleAttributes(string resourceType);

		/// <summary>
		/// Returns all attribute values that are accessible by the current user for the given resource.
		/// </summary>
		/// <param name="resourceType">Type of resource: App, AppMetadata, etc.</param>
		/// <param name="attribute">Target attribute.</param>
		/// <param name="filter">Filter string, exact matching is used.</param>
		/// <param name="limit">Limits the number of results.</param>
		/// <param name="selection">Limits the number of results to selected entities.</param>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/attributevalues?resourcetype={resourceType}&attribute={attribute}&filter={filter}&limit={limit}&selection={selection}",ID = "371ca272-c954-4fde-a6f9-fd59fd116b89")]
		List<string> GetAttributeValues(string resourceType, string attribute, string filter, int limit = -1, Guid selection = default(Guid));

		/// <summary>
		/// Returns a list of unique user roles that have been referenced in the rules.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/referenceduserroles",ID = "3fd560b9-365a-4936-8a37-6757afd86d6f")]
		List<string> GetReferencedUserRoles();

		/// <summary>
		/// Returns parsetree
		/// </summary>
		/// <param name="rule">Rule</param>
		/// <returns>Parsetree</returns>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/parsetree?rule={rule}",ID = "da26f147-57fe-45c2-8fd1-2304074784ac")]
		BacktrackedRule GetParseTree(string rule);

		/// <summary>
		/// Returns a list of actions that a given user input, as defined in a <see cref="UserInput"/> object, can perform on the given resources based on security rules.
		/// </summary>
		/// <param name="input">User data object with user and resources.</param>
		/// <param name="appendprivileges">Append privileges</param>
		/// <returns>List of <see cref="UserSecurityActions"/> that the given user input is authorized to perform.</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/useractions?privileges={appendprivileges}", BodyParameter = "input",ID = "df04626b-8510-4093-b216-64032792ec70")]
		List<UserSecurityActions> GetUserActions(UserInput input, bool appendprivileges = false);

		/// <summary>
		/// Returns all allowed transient resources for the current user.
		/// </summary>
		/// <param name="desiredResources">Desired resources to check for.</param>
		/// <returns>List of resources that are allowed, if no resources are specified an empty list is returned.</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/evaluatetransientresources", BodyParameter = "desiredResources",ID = "51e8dbe5-0efd-40eb-abb3-cfb1bae633e8")]
		List<string> GetAllowedResources(string[] desiredResources);

		/// <summary>
		/// Resets the cache.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, URITemplate = "/resetcache",ID = "026f5d47-fc75-4c27-9f27-6924d1325000")]
		void ResetCache();

		/// <summary>
		/// Returns a list of allowed actions that the user in the given SecurityRuleEvaluationRequest object, can perform with the given resource and combination of environment attributes based on security rules.
		/// </summary>
		/// <param name="evaluationRequest">Evaluation data object that holds a user with an environment, resource, and list of actions for evaluation.</param>
		/// <returns>SecurityRuleEvaluation response model with a name, resource ID, type and list of allowed actions.</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = false, URITemplate = "/evaluate?usecontext={useContext}", BodyParameter = "evaluationRequest",ID = "bea5c1fe-18b6-465b-8c51-bdd38afb8c9e" )]
		List<SecurityRuleEvaluationResponseItem> Evaluate(SecurityRuleEvaluationRequest evaluationRequest, bool useContext = false);

		/// <summary>
		/// Returns a list of allowed actions that the user in the given SecurityRuleEvaluationByIdRequest object, can perform with the given resources and combination of environment attributes based on security rules.
		/// </summary>
		/// <param name="evaluationByIdRequest">Evaluation data object that holds a user with an environment, resource IDs, and list of actions for evaluation.</param>
		/// <returns>SecurityRuleEvaluationById response model with resource ID and list of allowed actions.</returns>
		[RESTMethod(Method = HTTPMethod.POST, Public = false, URITemplate = "/evaluatebyid?usecontext={useContext}", BodyParameter = "evaluationByIdRequest",ID = "854a273c-62dd-40d8-80dc-503c803b362f" )]
		List<SecurityRuleEvaluationByIdResponseItem> EvaluateById(SecurityRuleEvaluationByIdRequest evaluationByIdRequest, bool useContext = false);
	}
}
