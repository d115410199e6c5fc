using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// The aircraft side of the pages: the missions there are to fly, first those that ship with
    /// the program.
    /// </summary>
    public class UIAircraft
    {
        public readonly HashSet<Mission> missions = new HashSet<Mission>(LiveIO.FindMissions(System.IO.Path.Combine(FileSystem.ContentRoot, "Missions")));
    }

    /// <summary>
    /// The objects the pages share.
    /// </summary>
    public static class DI
    {
        public static UIAircraft Aircraft { get; } = new UIAircraft();
    }
}
