using Garvovex.Sense.Communication.Security;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.Logging;
using Repository.Core.Resource.RestApiConfigurator;

namespace Repository.Core.Services
{
    public interface ITestService
    {
    }
}
