using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using ModernHttpClient;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Position-only flight record; floats keep each entry small for frequent live updates.
    /// </summary>
    public class FlightEntryLight
    {
        public string UserID { private get; set; }
        public float Longitude { private get; set; }
        public float Latitude { private get; set; }
    }

    /// <summary>
    /// One controller message paired with the sender's user ID.
    /// </summary>
    [DataContract]
    public class ATCMessageLogEntry
    {
        [DataMember]
        public string Message { private get; set; }
        [DataMember]
        public string UserID { private get; set; }
    }

    /// <summary>
    /// Snapshot of live traffic; either array may arrive null when the payload omits it.
    /// </summary>
    public class LiveStatusData
    {
        public FlightEntryLight[] Flights { private get; set; }
        public ATCMessageLogEntry[] Messages { private get; set; }

        /// <summary>
        /// The players on line that the live map shows; the live session fills it.
        /// </summary>
        public System.Collections.Generic.List<PlayerOnline> PlayersOnline { get; } = new System.Collections.Generic.List<PlayerOnline>();
    }

    /// <summary>
    /// A player on line: who, where (when known) and the message the map writes beside it.
    /// </summary>
    public class PlayerOnline
    {
        public string ID { get; set; }
        public Coordinate? PositionCenter { get; set; }
        public string Message { get; set; }
    }
}
