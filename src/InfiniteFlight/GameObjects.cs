using System;
using InfiniteFlight.DataTypes;

namespace InfiniteFlight.GameObjects
{
    public class AuthenticationEventArgs : EventArgs
    {
    }

    public class ScoreSubmissionEventArgs : EventArgs
    {
    }

    public class ScoresRetrievedEventArgs : EventArgs
    {
        public ScoreItem[] RetrievedScores { get; set; }
    }

    public class ScoreRetrievedEventArgs : EventArgs
    {
    }

    public class FlightRankingRetrievedEventArgs : EventArgs
    {
        public GetFlightRankingResponse RetrievedScores { get; set; }
    }

    public class UserFlightRankingRetrievedEventArgs : EventArgs
    {
        public GetUserFlightRankingResponse Ranking { get; set; }
    }

    public class CoinPackPurchaseEventArgs : EventArgs
    {
    }

    public class UsernameChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Set with CloudService.LiveMode: whether the flight is live (multiplayer).
    /// </summary>
    public static class TextFeatureCollection
    {
        public static bool LiveMode { get; set; }
    }

    /// <summary>
    /// Set with CloudService.LiveMode: whether the flight is live (multiplayer).
    /// </summary>
    public static class RunwaySlantContainer
    {
        public static bool LiveMode { get; set; }
    }
}

namespace Alvatec.InfiniteRunway
{
    public class GameItemPurchaseEventArgs : EventArgs
    {
        /// <summary>
        /// The game item being bought.
        /// </summary>
        public Guid ItemID { get; set; }

        /// <summary>
        /// Why a purchase failed.
        /// </summary>
        public string Message { get; set; }
    }
}
