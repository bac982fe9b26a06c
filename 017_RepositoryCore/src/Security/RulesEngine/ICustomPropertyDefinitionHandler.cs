/*
 * Declares a handler whose whole contract is one parameterless Initialize call.
 */
using System.Linq;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Security.RulesEngine
{
    public interface ICustomPropertyDefinitionHandler
    {
        void Initialize();
    }
}
