/*
 * Holds a static list of mission scripts, shared by all callers. It starts empty and can be
 * replaced through a write-only property.
 */
using Alvatec.Scripting;
using Alvatec.Simulation.Scenery;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
    public class MissionManager
    {
        private static List<InfiniteFlightScript> missions = new List<InfiniteFlightScript>();

        public static List<InfiniteFlightScript> Missions
        {
            set { missions = value; }
        }
    }
}
