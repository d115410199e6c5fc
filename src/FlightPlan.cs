using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.Framework
{
    /// <summary>
    /// Something a flight can be flown to: an airport, a navaid or a fix.
    /// </summary>
    public interface IWaypoint
    {
        string ICAO { get; }
        string Name { get; }
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A waypoint of the flight plan: an airport or another point, in degrees, with the altitude
    /// (meters) to cross it at.
    /// </summary>
    public class FlightPlanWaypoint : IWaypoint
    {
        public enum WaypointType
        {
            normal,
            airport,
        }

        public string ICAO { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Altitude { get; set; }
        public WaypointType Type { get; set; }

        /// <summary>
        /// The speed (knots) a mission plans at the waypoint, and the waypoint's place.
        /// </summary>
        public float Speed { get; set; }

        public Coordinate Coordinate
        {
            get { return new Coordinate(Latitude, Longitude); }
        }

        /// <summary>
        /// The airport, navaid or fix of the flight's scenery with this identifier; null when there
        /// is none.
        /// </summary>
        public static FlightPlanWaypoint Find(string ident)
        {
            var core = InfiniteRunwayCore.Instance;
            var airport = core.AirportManager.Airports.Find(a => a.Definition.ICAO == ident);
            if (airport != null)
            {
                var definition = airport.Definition;
                return new FlightPlanWaypoint { ICAO = ident, Name = definition.FullName, Latitude = definition.Latitude, Longitude = definition.Longitude, Altitude = definition.Elevation, Type = WaypointType.airport };
            }
            var navaid = core.AviationDataManager.Navaids.Find(n => n.Ident == ident);
            return navaid == null ? null : new FlightPlanWaypoint { ICAO = ident, Name = navaid.Name, Latitude = navaid.Latitude, Longitude = navaid.Longitude };
        }
    }

    /// <summary>
    /// The waypoints the flight goes through, in order, and the leg being flown: the one that
    /// ends at Waypoints[ActiveLeg] (-1 with no waypoint).
    /// </summary>
    public partial class FlightPlan
    {
        public List<FlightPlanWaypoint> Waypoints { get; } = new List<FlightPlanWaypoint>();

        public int ActiveLeg { get; private set; } = -1;

        public FlightPlanWaypoint ActiveWaypoint
        {
            get { return ActiveLeg < 0 || ActiveLeg >= Waypoints.Count ? null : Waypoints[ActiveLeg]; }
        }

        public event EventHandler FlightPlanChanged;

        public void AddWaypoints(IEnumerable<FlightPlanWaypoint> waypoints)
        {
            Waypoints.AddRange(waypoints);
            if (ActiveLeg < 0 && Waypoints.Count > 0) ActiveLeg = 0;
            OnChanged();
        }

        public void Clear()
        {
            Waypoints.Clear();
            ActiveLeg = -1;
            OnChanged();
        }

        public void ActivateLeg(int index)
        {
            ActiveLeg = index;
            OnChanged();
        }

        /// <summary>
        /// The waypoint flown to is passed: the next leg becomes the active one; after the last,
        /// none is.
        /// </summary>
        public void Sequence()
        {
            ActivateLeg(ActiveLeg + 1 < Waypoints.Count ? ActiveLeg + 1 : -1);
        }

        /// <summary>
        /// Whether the GPS flies the plan as it stands.
        /// </summary>
        bool synchronized = true;

        /// <summary>
        /// The GPS flies the active leg's waypoint, then the ones after. Once it has passed the
        /// waypoint (it flies another, or none), the next leg becomes the active one.
        /// </summary>
        internal void Update(GPS gps)
        {
            var active = ActiveWaypoint;
            if (synchronized && active != null && gps.NextWaypointName != active.ICAO)
                Sequence();
            if (synchronized)
                return;
            synchronized = true;
            active = ActiveWaypoint;
            gps.Waypoints.Clear();
            gps.NavModeEnabled = active != null;
            gps.NextWaypointName = active == null ? null : active.ICAO;
            if (active == null)
                return;
            gps.NextWaypoint = new Coordinate(active.Latitude, active.Longitude);
            for (int i = ActiveLeg + 1; i < Waypoints.Count; i++)
                gps.Waypoints.Enqueue(new Place { ICAO = Waypoints[i].ICAO, Name = Waypoints[i].Name, Position = new Coordinate(Waypoints[i].Latitude, Waypoints[i].Longitude) });
        }

        void OnChanged()
        {
            synchronized = false;
            if (FlightPlanChanged != null) FlightPlanChanged(this, EventArgs.Empty);
        }
    }
}
