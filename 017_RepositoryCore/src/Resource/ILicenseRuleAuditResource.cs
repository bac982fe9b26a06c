using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Access to the module audit services.
    /// </summary>
    public interface ILicenseRuleAuditResource
    {
        /// <summary>
        /// Save an audit result as a new audit.
        /// Sebscenarios content will be set to the content of the provided audit result object.
        /// </summary>
        /// <param name="auditParameters"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = @"",
            BodyParameter = "auditParameters", Public = true, ID = "e33396a7-89b8-4e45-8224-53e26479b619")]
        Audit AuditRules(AuditParameters auditParameters);

        /// <summary>
        /// Generate an audit result and return the result without saving it.
        /// </summary>
        /// <param name="previewParameters"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = @"/preview",
            BodyParameter = "previewParameters", Public = true, ID = "8cb7a1bc-880b-40db-918c-d4c0eaa216a2")]
        AuditPreview PreviewAuditRules(AuditPreviewParameters previewParameters);

        /// <summary>
        /// Generate an audit matrix of available actions for the minimum roles in a given permission space and given the specified environment in the entity structure.
        /// Used for debugging rules and when building new rules.
        /// </summary>
        /// <param name="auditParameters"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = @"/matrix",
            BodyParameter = "auditParameters", Public = true, ID = "e1398eac-a63e-4608-a165-7f5db511a12e")]
        AuditMatrix AuditMatrix(AuditMatrixParameters auditParameters);
    }
}
