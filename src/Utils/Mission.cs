namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// Where a mission came from.
    /// </summary>
    public enum Source
    {
        /// <summary>
        /// The missions bundle of the game's package host.
        /// </summary>
        CoreBundle3d,
    }

    /// <summary>
    /// A mission that can be flown, as its file describes it.
    /// </summary>
    public class Mission
    {
        public System.Guid ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public MissionType Type { get; set; }

        /// <summary>
        /// The aircraft it is flown with, and the script (its class name) it flies.
        /// </summary>
        public System.Guid AircraftID { get; set; }

        public string Script { get; set; }

        public Source Source { get; set; }

        /// <summary>
        /// The leaderboard that the mission's scores go to.
        /// </summary>
        public System.Guid LeaderboardID { get; set; }
    }
}
