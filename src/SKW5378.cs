#region Using directives

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Flight;
using Alvatec.Scripting;
using Microsoft.Xna.Framework;

#endregion

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Airline approach mission. It scores altitude and speed offsets and can issue ATC messages.
    /// </summary>
    public class SKW5378 : InfiniteFlightScript
    {
        protected GSensor gSensor;
        protected FlightPlan flightPlan;

        float totalAltitudeOffsets;
        float totalSpeedOffsets;

        bool landedOutsideRunway;
        bool Landed;
        protected SituationStartLocation runway;

        int ATCMessageTimeout;
        float lastHeading;

        Runway landingRunway;

        #region Properties

        public Coordinate NextWaypoint { get; set; }

        public string NextWaypointName { get; set; }

        /// <summary>
        /// Returns the start location held in the runway field.
        /// </summary>
        public override SituationStartLocation Situation { get => this.runway; }

        #endregion Properties ¥

        #region Constructors

        public SKW5378()
        {
        }

        #endregion Constructors ¥

        #region Methods

        public override void SetStartPosition()
        {
        }

        protected void SetInitialData()
        {
        }

        public override void Start()
        {
        }

        private void ComputeScore()
        {
        }

        public override void Update(float dt)
        {
        }

        /// <summary>
        /// Adds a leg to a waypoint with a target altitude, recommended speed, switching distance
        /// and wind.
        /// </summary>
        public void CreateNavigationAction(IWaypoint waypoint, float altitude, float recommendedSpeed, float distanceToSwitch, float windVelocity, float gusts, bool showMessage)
        {
        }

        #endregion Methods ¥
    }
}
