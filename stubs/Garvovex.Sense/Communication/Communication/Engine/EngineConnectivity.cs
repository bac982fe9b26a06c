// Stand-in for the maker's Garvovex.Sense.Communication.Communication.Engine.IEngineConnectivity: keeps the address
// of a service (the engine) and tells whether it answers there, by opening a TCP connection to it.
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace Garvovex.Sense.Communication.Communication.Engine
{
    public interface IEngineConnectivity
    {
        void SetUp(GarvovexSenseService service, Uri serviceUri, bool dualMode);

        bool Exists(GarvovexSenseService service);
    }

    public class EngineConnectivity : IEngineConnectivity
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);
        private readonly ConcurrentDictionary<GarvovexSenseService, Tuple<Uri, bool>> _services = new ConcurrentDictionary<GarvovexSenseService, Tuple<Uri, bool>>();

        public void SetUp(GarvovexSenseService service, Uri serviceUri, bool dualMode)
        {
            _services[service] = Tuple.Create(serviceUri, dualMode);
        }

        public bool Exists(GarvovexSenseService service)
        {
            if (!_services.TryGetValue(service, out var address))
                return false;

            var family = address.Item2 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;
            try
            {
                using (var client = address.Item2 ? new TcpClient(family) { Client = { DualMode = true } } : new TcpClient(family))
                {
                    var connect = client.ConnectAsync(address.Item1.Host, address.Item1.Port);
                    return connect.Wait(ConnectTimeout) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
