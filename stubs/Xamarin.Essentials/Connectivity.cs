// Stand-in for Xamarin.Essentials' Connectivity: the served package holds no implementation for
// this host. It reads this machine's network interfaces: a working interface with a gateway gives
// Internet, one without a gateway Local, none None.
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                var working = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down)
                    .ToList();
                if (working.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0))
                    return NetworkAccess.Internet;
                return working.Count > 0 ? NetworkAccess.Local : NetworkAccess.None;
            }
        }
    }
}
