// Stand-in for the iOS host's SystemConfiguration network reachability (Xamarin.iOS): only the
// members the program calls. As on the device, no packet is sent to the host: it is reachable when
// the machine has a network interface up, besides the loopback.
using System.Net.NetworkInformation;

namespace SystemConfiguration
{
    [System.Flags]
    public enum NetworkReachabilityFlags
    {
        Reachable = 1 << 1,
    }

    public class NetworkReachability
    {
        public NetworkReachability(string hostName)
        {
            HostName = hostName;
        }

        public string HostName { get; }

        public bool TryGetFlags(out NetworkReachabilityFlags flags)
        {
            flags = NetworkInterface.GetIsNetworkAvailable() ? NetworkReachabilityFlags.Reachable : 0;
            return true;
        }
    }
}
