/*
 * Declares the requests and responses for leaderboard scores and flight rankings. A request picks
 * a TimeScope, and the responses return arrays of ScoreItem entries or the user's rank and totals.
 */
using System;
using System.Runtime.Serialization;

namespace InfiniteFlight.DataTypes
{
    [DataContract]
    public class GetLeaderboardScoresRequest : RequestBase
    {
        [DataMember]
        public Guid LeaderboardID { private get; set; }

        [DataMember]
        public TimeScope TimeScope { private get; set; }
    }

    [DataContract]
    public class GetLeaderboardScoresResponse : ResponseBase
    {
        /// <summary>
        /// Unlike most members here, this getter is public, so callers can read the returned
        /// entries directly.
        /// </summary>
        [DataMember]
        public ScoreItem[] Items { get; set; }
    }


    [DataContract]
    public class GetFlightRankingRequest : RequestBase
    {
        [DataMember]
        public TimeScope TimeScope { private get; set; }

        /// <summary>
        /// An int caps how many ranking entries are asked for.
        /// </summary>
        [DataMember]
        public int MaxCount { private get; set; }
    }

    [DataContract]
    public class GetFlightRankingResponse : ResponseBase
    {
        [DataMember]
        public ScoreItem[] FlightTimeEntries { get; set; }

        [DataMember]
        public ScoreItem[] LandingEntries { get; set; }
    }

    [DataContract]
    public class GetUserFlightRankingRequest : RequestBase
    {
        [DataMember]
        public TimeScope TimeScope { private get; set; }
    }

    [DataContract]
    public class GetUserFlightRankingResponse : ResponseBase
    {
        [DataMember]
        public int FlightTimeRank { get; set; }

        [DataMember]
        public int LandingCountRank { get; set; }

        [DataMember]
        public int TotalLandingCount { get; set; }

        [DataMember]
        public int TotalFlightTime { get; set; }
    }
}
