using System;
using System.Collections.Generic;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Tracks the next waypoint and its name for navigation mode.
    /// </summary>
    public class GPS : IGPS
    {
        #region Properties

        private bool navModeEnabled;

        private string nextWaypointName;

        #endregion Properties

        private Coordinate nextWaypoint;

        public Coordinate NextWaypoint
        {
			get { return nextWaypoint; } set { nextWaypoint = value; }
        }

		public bool NavModeEnabled
        {
			get { return navModeEnabled; } set { navModeEnabled = value; }
		}

		public string NextWaypointName
        {
			get { return nextWaypointName; } set { nextWaypointName = value; }
        }

		/// <summary>
		/// The flight plan's places still to fly to after the next waypoint, in order.
		/// </summary>
		public Queue<Place> Waypoints { get; } = new Queue<Place>();

		/// <summary>
		/// Within this distance (meters) a waypoint counts as passed.
		/// </summary>
		private const double PassingDistance = 926;

		/// <summary>
		/// Takes an ICAO code and makes it the direct-to target.
		/// </summary>
		public void SetDirectTo(string ICAOCode)
        {
			var airport = AviationDatabase.Instance.GetAirportByICAO(ICAOCode);
			if (airport == null)
				return;
			Waypoints.Clear();
			Waypoints.Enqueue(airport);
			PickNewWaypoint();
		}

		/// <summary>
		/// A route: the first waypoint is flown to at once.
		/// </summary>
		public void Update(float DeltaTime)
		{
			var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
			if (aircraft == null)
				return;
			if (!navModeEnabled && Waypoints.Count > 0)
				PickNewWaypoint();
			if (!navModeEnabled)
				return;
			var here = aircraft.State.Location;
			double north = (nextWaypoint.Latitude - here.Latitude) * 111120;
			double east = (nextWaypoint.Longitude - here.Longitude) * 111120 * Math.Cos(here.Latitude * Math.PI / 180);
			if (north * north + east * east < PassingDistance * PassingDistance)
				PickNewWaypoint();
		}

		/// <summary>
		/// Chooses the following waypoint once the current one is passed; after the last, NAV
		/// ends.
		/// </summary>
		private void PickNewWaypoint()
        {
			navModeEnabled = Waypoints.Count > 0;
			if (!navModeEnabled)
			{
				nextWaypointName = null;
				return;
			}
			var place = Waypoints.Dequeue();
			nextWaypoint = place.Position;
			nextWaypointName = place.ICAO ?? place.Name;
        }

        public GPS()
        {
        }
    }
}
