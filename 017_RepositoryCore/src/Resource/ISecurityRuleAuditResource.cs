/*
 * Declares the public REST surface for security rule audits: one GET export and four POSTs, each
 * binding a body parameter object and returning an audit, preview, object list or matrix.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
	public interface ISecurityRuleAuditResource
	{
		/// <summary>
		/// Takes no input and returns the export as a list of strings.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.GET, Public = true, URITemplate = "/export",ID = "daafb84a-50d9-41a4-94ba-145d6712994f")]
		List<string> AuditExport();

		/// <summary>
		/// The empty URI template binds this POST to the resource's base path.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "auditParameters", URITemplate = "",ID = "bc4c2814-0a81-4565-92ef-5afab6ad1f8e")]
		Audit AuditRules(AuditParameters auditParameters);

		/// <summary>
		/// Separate route from the audit POST above, with its own preview parameter type.
		/// </summary>
		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "previewParameters", URITemplate = "/preview",ID = "7adccb4c-4906-4ca5-8dea-36845afa00aa")]
		AuditPreview PreviewAuditRules(AuditPreviewParameters previewParameters);

		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "parameters", URITemplate = "/accessibleObjects",ID = "9ee43fa2-8db9-4b1e-ae0e-bba36b1dd166")]
		List<IGeneratedRepositoryObject> GetAccessibleObjects(AccessibleObjectParameters parameters);

		[RESTMethod(Method = HTTPMethod.POST, Public = true, BodyParameter = "auditParameters", URITemplate = "/matrix",ID = "fe5f48e1-5d10-43b1-92e0-cccd63837af4")]
		AuditMatrix AuditMatrix(AuditMatrixParameters auditParameters);
	}
}
