/*
 * Each connection state is one shared instance, so states are told apart by reference; the class
 * defines no equality of its own.
 */
namespace Alvatec.InfiniteRunway.Utils
{
    public class NetworkStatus
    {
        /// <summary>
        /// The ways the device can be connected, each one instance.
        /// </summary>
        public static readonly NetworkStatus NotReachable = new NetworkStatus();
        public static readonly NetworkStatus ReachableViaWiFiNetwork = new NetworkStatus();

        public NetworkStatus()
        {
        }
    }
}
