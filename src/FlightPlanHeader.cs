using System.Collections.Generic;
using Alvatec.Scripting;

namespace Alvatec.InfiniteRunway.Aircrafts
{
    /// <summary>
    /// What a mission's flight plan starts with: the actions run before its first leg, and how it
    /// is judged (markers around the centre, the target time in minutes, long-term scoring).
    /// </summary>
    public class FlightPlanHeader
    {
        public List<ScriptAction> Actions { get; } = new List<ScriptAction>();
        public int CenterMarkers { get; set; }
        public float TargetTime { get; set; }
        public bool LongTerm { get; set; }
    }
}
