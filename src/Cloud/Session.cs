using System;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// The multiplayer session the user has chosen, as the cloud service keeps it up to date.
    /// </summary>
    public static class Session
    {
        public static Guid MultiplayerSessionID { get; set; }

        public static Guid MultiplayerServer { get; set; }

        public static string MultiplayerServerPassword { get; set; }

        public static Guid[] UserIDs { get; set; }

        public static bool ModifiedServers { get; set; }

        public static int CurrentMultiplayerMaximumUsers { get; set; }

        public static string UserID { get; set; }
    }
}
