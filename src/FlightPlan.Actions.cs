using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Scripting;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A mission's flight plan: the actions that fly it, one after the other: the header's, then
    /// a leg to each waypoint at its altitude (feet) and speed (knots), altitude gates, throttle
    /// and trim settings. The aircraft that flies it is the leader's or the person's; with an
    /// autopilot the legs are flown by it.
    /// </summary>
    public partial class FlightPlan
    {
        readonly List<KeyValuePair<ScriptAction, Action<ScriptAction>>> actions = new List<KeyValuePair<ScriptAction, Action<ScriptAction>>>();
        int nextAction;
        Action<ScriptAction> removed;

        public FlightPlanHeader Header { get; set; }

        public UserAircraft Aircraft { get; set; }

        /// <summary>
        /// The aircraft's autopilot flies the legs (a leader's plan); else its pilot does.
        /// </summary>
        public bool Autoflight { get; set; }

        /// <summary>
        /// The altitude gates crossed inside their band, and outside it.
        /// </summary>
        public int GatesPassed { get; private set; }
        public int GatesMissed { get; private set; }

        public void CreateNavigationAction(string waypointName, float altitude, float speed, float distanceToSwitch)
        {
            this.CreateNavigationAction(waypointName, altitude, speed, distanceToSwitch, 0, 0, false);
        }

        public void CreateNavigationAction(string waypointName, float altitude, float speed, float distanceToSwitch, float windVelocity, float gusts, bool showMessage)
        {
            this.CreateNavigationAction(FlightPlanWaypoint.Find(waypointName) ?? Alvatec.Simulation.Aircraft.SceneryResources.FindWaypoint(waypointName), altitude, speed, distanceToSwitch, windVelocity, gusts, showMessage);
        }

        /// <summary>
        /// A leg to the waypoint: it ends within distanceToSwitch meters of it, and the plan then
        /// flies to the next waypoint. A wind (knots) given blows from then on.
        /// </summary>
        public void CreateNavigationAction(FlightPlanWaypoint waypoint, float altitude, float speed, float distanceToSwitch, float windVelocity, float gusts, bool showMessage)
        {
            waypoint.Altitude = altitude;
            waypoint.Speed = speed;
            this.Waypoints.Add(waypoint);
            if (this.ActiveLeg < 0)
                this.ActiveLeg = 0;
            var action = Script.CreateAction(0, 0, a =>
            {
                this.ActiveLeg = this.Waypoints.IndexOf(waypoint);
                this.OnChanged();
                var autopilot = this.Aircraft.Systems.Autopilot;
                if (this.Autoflight)
                {
                    autopilot.TargetAltitude = altitude;
                    autopilot.TargetSpeed = speed;
                    autopilot.EnableHeading = autopilot.EnableAltitude = autopilot.EnableSpeed = true;
                    autopilot.Enabled = true;
                }
                if (windVelocity > 0)
                {
                    var weather = InfiniteRunwayCore.Instance.Weather;
                    weather.Wind.Speed = windVelocity + gusts / 2;
                    weather.Reset();
                }
                if (showMessage && InfiniteRunwayGame.Instance != null)
                    InfiniteRunwayGame.Instance.DisplayTemporaryMessage(string.Format("{0}: {1} ft, {2} kt", waypoint.Name, altitude, speed));
            }, (a, dt) => this.DistanceTo(waypoint) < distanceToSwitch);
            // Flown by the autopilot, the leg holds the heading to the waypoint.
            action.Attach(a =>
            {
                if (this.Autoflight)
                    this.Aircraft.Systems.Autopilot.TargetHeading = (float)this.Aircraft.State.Location.Bearing(waypoint.Coordinate) - this.Aircraft.State.MagneticDeviation;
            });
            this.actions.Add(new KeyValuePair<ScriptAction, Action<ScriptAction>>(action, null));
        }

        /// <summary>
        /// Crossing the waypoint, the altitude (feet) is counted in or out of its band.
        /// </summary>
        public void CreateAltitudeGateCross(string waypointName, float minimum, float maximum, Action<ScriptAction> removed)
        {
            this.CreateAction(0, 0, removed, (a, dt) =>
            {
                float feet = this.Aircraft.State.AltitudeMSL * 3.28084f;
                if (feet >= minimum && feet <= maximum)
                    this.GatesPassed++;
                else
                    this.GatesMissed++;
                return true;
            });
        }

        public ScriptAction CreateAction(float startTime, float timeout, Action<ScriptAction> removed, Func<ScriptAction, float, bool> done = null)
        {
            var action = Script.CreateAction(startTime, timeout, null, done);
            this.actions.Add(new KeyValuePair<ScriptAction, Action<ScriptAction>>(action, removed));
            return action;
        }

        /// <summary>
        /// The throttle is set and held there; the autopilot no longer holds the speed.
        /// </summary>
        public void CreateSimpleThrottleAction(float throttle)
        {
            this.CreateAction(0, 0, null, (a, dt) =>
            {
                this.Aircraft.Systems.Autopilot.EnableSpeed = false;
                this.Aircraft.FlightCommands.ThrottleAxis.OverrideValue = throttle;
                return true;
            });
        }

        /// <summary>
        /// The elevator trim moves to its place over time milliseconds.
        /// </summary>
        public void CreateSimpleElevatorTrimAction(float trim, float time)
        {
            FlightCommandAxis axis = null;
            float from = 0;
            var action = this.CreateAction(0, time / 1000, null);
            action.Started = a => from = (axis = this.Aircraft.FlightCommands.ElevatorTrimAxis).Value;
            action.Attach(a => axis.OverrideValue = from + (trim - from) * Math.Min(1, a.Time * 1000 / time));
        }

        /// <summary>
        /// The plan is made: each action that has no handler of its own hands on to removed.
        /// </summary>
        public void Create(Action<ScriptAction> removed)
        {
            if (this.Header != null)
            {
                for (int i = this.Header.Actions.Count - 1; i >= 0; i--)
                    this.actions.Insert(0, new KeyValuePair<ScriptAction, Action<ScriptAction>>(this.Header.Actions[i], null));
            }
            this.removed = removed;
        }

        /// <summary>
        /// Starts the plan's next action, beside the script; when it ends its handler runs (or
        /// the next action starts).
        /// </summary>
        public void AddNextAction()
        {
            if (this.nextAction >= this.actions.Count)
                return;
            var entry = this.actions[this.nextAction++];
            var handler = entry.Value ?? this.removed ?? (a => this.NextAction());
            entry.Key.Completed += handler;
            InfiniteRunwayGame.Actions.Add(entry.Key);
        }

        public void NextAction()
        {
            this.AddNextAction();
        }

        float DistanceTo(FlightPlanWaypoint waypoint)
        {
            AirportManager.Offset(waypoint.Latitude, waypoint.Longitude, this.Aircraft.State.Location, out double east, out double north);
            return (float)Math.Sqrt(east * east + north * north);
        }
    }
}
