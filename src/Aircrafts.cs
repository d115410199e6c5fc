using System.Collections.Generic;
using Alvatec.Scripting;

namespace Alvatec.Scripting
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

namespace Alvatec.InfiniteRunway.Aircrafts
{
    /// <summary>
    /// The person's aircraft as a mission sets it up: gear, altitude (feet), heading (degrees)
    /// and airspeed (knots) where the flight starts, and the height (feet above the ground) below
    /// which the mission warns of flying too low.
    /// </summary>
    public class MissionAircraft
    {
        public float ProvocativeAltitude { get; set; }

        static Alvatec.InfiniteRunway.Core.InfiniteRunwayCore Core
        {
            get { return Alvatec.InfiniteRunway.Core.InfiniteRunwayCore.Instance; }
        }

        public bool IsGearDown
        {
            get { return Core.Aircraft.GearState == Alvatec.InfiniteRunway.Core.GearState.Down; }
            set { Core.Aircraft.GearState = value ? Alvatec.InfiniteRunway.Core.GearState.Down : Alvatec.InfiniteRunway.Core.GearState.Up; }
        }

        public float Altitude
        {
            get { return Core.Aircraft.State.AltitudeMSL * 3.28084f; }
            set { Restart(s => s.StartAltitude = value / 3.28084f); }
        }

        public double Heading
        {
            get { return Core.Aircraft.State.HeadingTrue; }
            set { Restart(s => s.StartHeading = (float)value); }
        }

        public double Airspeed
        {
            get { return Core.Aircraft.State.IndicatedAirspeedKts; }
            set { Restart(s => s.StartSpeed = (float)value / 1.943844f); }
        }

        /// <summary>
        /// The flight starts again from its situation, changed; the gear stays as it was.
        /// </summary>
        static void Restart(System.Action<Alvatec.Framework.Situation> change)
        {
            var gear = Core.Aircraft.GearState;
            change(Core.CurrentSituation);
            Core.SetSituation(Core.CurrentSituation);
            Core.Aircraft.GearState = gear;
        }
    }

    /// <summary>
    /// The timers shared by the players of a session; a sync timer runs while they are brought
    /// into step.
    /// </summary>
    public static class GlobalTimerManager
    {
        public static bool SyncTimerEnabled { get; set; }
    }
}
