// Stand-in for the maker's Garvovex.Sense.Communication.Security.Certificates.IDnsHandler/DnsHandler: the DNS name
// under which a service (this machine, or the host of a service address) is reached, over System.Net.Dns.
using System;
using Garvovex.Sense.Net.Dns;

namespace Garvovex.Sense.Communication.Security.Certificates
{
    public interface IDnsHandler
    {
        string FindDnsMachineForLocalhost();

        string FindDnsMachineFor(Uri service);
    }

    public class DnsHandler : IDnsHandler
    {
        private readonly IDns _dns;

        public DnsHandler(IDns dns)
        {
            _dns = dns;
        }

        public string FindDnsMachineForLocalhost()
        {
            return _dns.FindDnsMachineForLocalhost();
        }

        public string FindDnsMachineFor(Uri service)
        {
            return service.IsLoopback ? FindDnsMachineForLocalhost() : _dns.GetHostEntry(service.Host).HostName;
        }
    }
}
