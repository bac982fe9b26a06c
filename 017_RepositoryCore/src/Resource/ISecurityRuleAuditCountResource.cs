/*
 * Declares one public REST endpoint that returns an audit count.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
	public interface ISecurityRuleAuditCountResource
	{
		/// <summary>
		/// The empty URI template binds this POST to the base path.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "countParameters", URITemplate = "",ID = "c96c09ad-e138-4033-8c98-ef071501aec3")]
		int AuditCountResources(AuditCountParameters countParameters);
	}
}
