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

        public Coordinate NextWaypoint
        {
			set { }
        }

		public bool NavModeEnabled
        {
			set { }
		}

		public string NextWaypointName
        {
			set { }
        }

		/// <summary>
		/// Takes an ICAO code and makes it the direct-to target.
		/// </summary>
		public void SetDirectTo(string ICAOCode)
        {
		}

		public void Update(float DeltaTime)
		{
		}

		/// <summary>
		/// Chooses the following waypoint once the current one is passed.
		/// </summary>
		private void PickNewWaypoint()
        {
        }

        public GPS()
        {
        }
    }
}
