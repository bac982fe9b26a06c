// Stand-in for the maker's Garvovex.Sense.Net.Dns.IDns/Dns: this machine's host names and name look-ups, over
// System.Net.Dns.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Garvovex.Sense.Net.Dns
{
    public interface IDns
    {
        /// <summary>The names this machine goes by: its host name and the names its addresses resolve to.</summary>
        IEnumerable<string> GetHostNamesParallel();

        /// <summary>This machine's fully qualified name as DNS knows it.</summary>
        string FindDnsMachineForLocalhost();

        IPHostEntry GetHostEntry(string hostNameOrAddress);
    }

    public class Dns : IDns
    {
        public IEnumerable<string> GetHostNamesParallel()
        {
            var hostName = System.Net.Dns.GetHostName();
            var entry = System.Net.Dns.GetHostEntry(hostName);
            var lookups = entry.AddressList.Select(address => Task.Run(() =>
            {
                try
                {
                    return System.Net.Dns.GetHostEntry(address).HostName;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    return null;
                }
            })).ToArray();
            Task.WaitAll(lookups);
            return new[] { hostName, entry.HostName }.Concat(lookups.Select(lookup => lookup.Result))
                // An address that resolves to no name comes back as itself: it is no host name.
                .Where(name => !string.IsNullOrEmpty(name) && !IPAddress.TryParse(name, out _))
                .Distinct()
                .ToList();
        }

        public string FindDnsMachineForLocalhost()
        {
            return System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).HostName;
        }

        public IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            return System.Net.Dns.GetHostEntry(hostNameOrAddress);
        }
    }
}
