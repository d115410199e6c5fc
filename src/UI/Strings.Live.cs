/*
 * Adds the multiplayer texts to Strings: the server list headings, the lost-connection notice, and
 * the phrases, step labels and status line of the ATC panel.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string LostConnection = "Connection to Live lost";
        public static string Servers = "Servers";
        public static string Users = "Users";
        public static string Region = "Region";
        public static string UseServer = "Use server";
        public static string ATCButton = "ATC";
        public static string ATCRequestTaxi = "Request taxi";
        public static string ATCReadyForDeparture = "Ready for departure";
        public static string ATCInboundForLanding = "Inbound for landing";
        public static string ATCGoingAround = "Going around";
        public static string ATCLeavingFrequency = "Leaving frequency";
        /// <summary>
        /// Takes two arguments: "Tower" and "27" give "Tower, runway 27".
        /// </summary>
        public static string ATCRunwayOption = "{0}, runway {1}";
        public static string ATCAllStations = "All stations";
        public static string ATCUnicom = "UNICOM";
        public static string ATCSend = "Send";
        public static string ATCCancel = "Cancel";
        /// <summary>
        /// Takes three arguments, and only the ping is rounded: 48.6, 12 and 2 give "Ping 49 ms, 12
        /// aircraft, 2 ATC".
        /// </summary>
        public static string ATCNetworkStatistics = "Ping {0:0} ms, {1} aircraft, {2} ATC";
        public static string ATCStageAirplane = "To";
        public static string ATCStageFrequency = "Frequency";
        public static string ATCStageMessage = "Message";
        public static string ATCStageOptions = "Runway";
        public static string ATCStageSend = "Send";
    }
}
