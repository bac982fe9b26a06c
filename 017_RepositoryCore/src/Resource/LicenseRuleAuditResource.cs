/*
 * Runs audits of license rules through shared audit support helpers, always passing the license
 * rule engine. AuditRules and PreviewAuditRules use the category "License" and reject resource
 * filters longer than 1024 characters before delegating. AuditRules also writes a success message
 * into the user context when AdditionalInfo exists. AuditMatrix delegates to the matrix helper
 * with typeof(User) and performs no length check.
 */
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Exceptions;
using Repository.Core.Resource.Support;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Repository.Core.Resource
{
    internal class LicenseRuleAuditResource : ILicenseRuleAuditResource
    {
        private readonly IAuditAccessResourceSupport _auditAccessResourceSupport;
        private readonly ILicenseRuleEngine _licenseRuleEngine;
        private readonly IUserContext _userContext;
        private readonly IAuditAccessResourceMatrixSupport _auditAccessResourceMatrixSupport;

        public LicenseRuleAuditResource(IAuditAccessResourceSupport auditAccessResourceSupport, ILicenseRuleEngine licenseRuleEngine, IUserContext userContext, IAuditAccessResourceMatrixSupport auditAccessResourceMatrixSupport)
        {
            _auditAccessResourceSupport = auditAccessResourceSupport;
            _licenseRuleEngine = licenseRuleEngine;
            _userContext = userContext;
            _auditAccessResourceMatrixSupport = auditAccessResourceMatrixSupport;
        }


        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.License, UseCase = UseCase.PreviewAuditLicense, Service = GarvovexService.Repository)]
        public Audit AuditRules(AuditParameters auditParameters)
        {
            // A 1024-character filter passes and 1025 is rejected. A null ResourceFilter throws
            // NullReferenceException here, since Length is read directly.
            if (auditParameters.ResourceFilter.Length > 1024)
            {
                throw new ValidationException("Error: Maximum length of resource filter exceeded");
            }

            // Skipped when AdditionalInfo is null. The message is written before the audit runs,
            // so it is present even if the audit then throws.
            if (_userContext.AdditionalInfo != null)
            {
                _userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = string.Format(CultureInfo.InvariantCulture, "Audit of license rule, resource type: '{0}', category: '{1}', resource filter: '{2}'", auditParameters.ResourceType, "License", auditParameters.ResourceFilter);
            }

            return _auditAccessResourceSupport.AuditRules(_licenseRuleEngine, "License", auditParameters);
        }

        public AuditPreview PreviewAuditRules(AuditPreviewParameters previewParameters)
        {
            if (previewParameters.ResourceFilter.Length > 1024)
            {
                throw new ValidationException("Error: Maximum length of resource filter exceeded");
            }

            // Unlike AuditRules, the preview writes no success info.
            return _auditAccessResourceSupport.PreviewAuditRules(_licenseRuleEngine, "License", previewParameters);
        }

        [RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = SecurityClass.Security, UseCase = UseCase.AuditMatrix, Service = GarvovexService.Repository)]
        public AuditMatrix AuditMatrix(AuditMatrixParameters auditParameters)
        {
            // The filter length is not checked here; the parameters go straight to the matrix
            // helper.
            return _auditAccessResourceMatrixSupport.AuditMatrix(_licenseRuleEngine, auditParameters, typeof(User));
        }

    }

}
