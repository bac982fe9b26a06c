/*
 * Declares a system rule handler whose only member is a parameterless Initialize call.
 */
using Garvovex.RulesEngine.Cache;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Linq;

namespace Repository.Core.Security.RulesEngine
{
    public interface ISystemRuleHandler
    {
        void Initialize();
    }
}
