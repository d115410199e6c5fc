using Alvatec.InfiniteRunway.Core.Utils;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// Where the program's announcements on the local network go.
    /// </summary>
    public partial class ConnectionSettings
    {
        public static ConnectionSettings Instance { get; } = new ConnectionSettings();

        /// <summary>
        /// The IPv4 broadcast address, from the "Broadcastv4Address" setting (the whole local
        /// network, 255.255.255.255, by default).
        /// </summary>
        public string Broadcastv4Address
        {
            get { return Settings.Get("Broadcastv4Address", "255.255.255.255"); }
        }
    }
}
