/*
 * Declares the configuration service's lifecycle: Initialize to bring it up and Terminate to shut
 * it down, with no other members.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Logging;
using Repository.Core.Resource;

namespace Repository.Core.Services
{
    public interface IConfigurationService
    {
        void Initialize();
        void Terminate();
    }
}
