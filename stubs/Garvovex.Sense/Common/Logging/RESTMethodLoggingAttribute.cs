// Stand-in for the maker's Garvovex.Sense.Common.Logging.RESTMethodLoggingAttribute: on a resource method,
// which service, use case and security class its calls are logged under and into which audit logs; with
// ManualLogging the method writes its own entries.
using System;

namespace Garvovex.Sense.Common.Logging
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class RESTMethodLoggingAttribute : Attribute
    {
        public GarvovexService Service { get; set; }

        public UseCase UseCase { get; set; }

        public SecurityClass SecurityClassType { get; set; }

        public bool AuditSecurityLog { get; set; }

        public bool AuditActivityLog { get; set; }

        public bool AuditServiceLog { get; set; }

        public bool ManualLogging { get; set; }
    }
}
