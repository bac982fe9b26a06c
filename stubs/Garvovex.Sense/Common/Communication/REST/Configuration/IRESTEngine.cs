// Stand-in for the maker's REST framework (Garvovex.Sense.Common.Communication.REST.Configuration): one REST
// engine, a base path on a port; its Configuration holds the routes. RESTEngine implements it.
using System;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Garvovex.Sense.Common.Communication.REST.Configuration
{
    public interface IRESTEngine : IDisposable
    {
        RESTEngineConfiguration Configuration { get; }
        string BasePath { get; }
        int Port { get; }
        bool IsStarted { get; }
        void Start();
        void Stop();
    }
}
