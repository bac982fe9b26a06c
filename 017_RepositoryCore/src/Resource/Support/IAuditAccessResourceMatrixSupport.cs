/*
 * Builds an audit matrix from a matrix support helper, the audit parameters and the subject Type.
 */
using Repository.Core.Security.RulesEngine;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource.Support
{
    public interface IAuditAccessResourceMatrixSupport
    {
        AuditMatrix AuditMatrix(IAuditMatrixSupport auditMatrixSupport, AuditMatrixParameters auditParameters, Type subjectType);
    }
}
