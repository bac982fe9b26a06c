/*
 * Holds a single read-write switch for evaluation audit logging, plus Dispose.
 */
using System;
using System.Threading;
using Garvovex.Sense.ExtendedFramework.Extensions;

namespace Repository.Core.Security.RulesEngine
{
    public interface IRulesEngineAuditLogSetting
    {
        bool IsEvaluationAuditLoggingOn { get; set; }
        void Dispose();
    }
}
