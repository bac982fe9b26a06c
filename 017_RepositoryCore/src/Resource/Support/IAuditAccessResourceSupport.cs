/*
 * Previews or runs an audit of rules within a category, both through a supplied IAuditAccess
 * evaluator.
 */
using Repository.Core.Security;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAuditAccessResourceSupport
    {
        AuditPreview PreviewAuditRules(IAuditAccess auditAccess, string category, AuditPreviewParameters previewParameters);

        Audit AuditRules(IAuditAccess auditAccess, string category, AuditParameters auditParameters);
    }
}
