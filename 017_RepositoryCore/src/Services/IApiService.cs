/*
 * Declares a service with an Initialize and Terminate lifecycle, a Started event and an IsStarted
 * flag. A caller can either poll whether the service is up or subscribe to be told when it comes
 * up.
 */
using System.Collections.Generic;
using System.Globalization;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Configuration;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;
using Repository.Core.Resource.Support;

namespace Repository.Core.Services
{
    public interface IApiService
    {
        void Initialize();
        void Terminate();
        event System.EventHandler Started;
        bool IsStarted { get; }
    }
}
