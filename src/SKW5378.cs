#region Using directives

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Aircrafts;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using System;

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
        protected SituationStartLocation startLocation;

        int ATCMessageTimeout;
        float lastHeading;

        Runway landingRunway;

        #region Properties

        public Coordinate NextWaypoint { get; set; }

        public string NextWaypointName { get; set; }

        /// <summary>
        /// Returns the start location held in the startLocation field.
        /// </summary>
        public override SituationStartLocation Situation { get => this.startLocation; }

        #endregion Properties

        #region Constructors

        public SKW5378()
        {
            this.flightPlan = new FlightPlan();
            this.gSensor = new GSensor { Name = "CG" };
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The flight starts over DUMBA, on the way to San Francisco, at 4,000 feet and 210 knots.
        /// </summary>
        public override void SetStartPosition()
        {
            var start = FlightPlanWaypoint.Find("DUMBA");
            var airport = FlightPlanWaypoint.Find("KSFO");
            this.startLocation = new SituationStartLocation { AirportICAO = "KSFO", Latitude = start.Latitude, Longitude = start.Longitude, Heading = (float)start.Coordinate.Bearing(airport.Coordinate), Altitude = 4000 / 3.28084f - InfiniteRunwayCore.Instance.CurrentScenery.GetElevation(start.Latitude, start.Longitude), Speed = 210 / 1.943844f };
            base.SetStartPosition();
            this.lastHeading = this.startLocation.Heading;
        }

        /// <summary>
        /// The arrival: from DUMBA down to San Francisco's runways, slowing to the approach speed.
        /// </summary>
        protected void SetInitialData()
        {
            var start = FlightPlanWaypoint.Find("DUMBA");
            start.Altitude = 4000;
            start.Speed = 210;
            this.flightPlan.Waypoints.Add(start);
            this.CreateNavigationAction(FlightPlanWaypoint.Find("KSFO"), 100, 140, 1500, 0, 0, true);
        }

        public override void Start()
        {
            this.flightPlan.Aircraft = InfiniteRunwayCore.Instance.Aircraft;
            this.SetInitialData();
            this.flightPlan.AddNextAction();
            this.ShowMessage("SKW5378, cleared for the approach to San Francisco, descend and maintain the profile, reduce speed to 140 knots.", 10);
            this.ATCMessageTimeout = 30000;
        }

        /// <summary>
        /// Out of 1000, less a point for each 100 feet-seconds off the planned altitude and each
        /// 10 knot-seconds off the planned speed; a landing off the runway scores nothing.
        /// </summary>
        private void ComputeScore()
        {
            this.Score = this.landedOutsideRunway ? 0 : Math.Max(0, (float)Math.Round(1000 - this.totalAltitudeOffsets / 100 - this.totalSpeedOffsets / 10));
        }

        /// <summary>
        /// Each frame in the air: the offsets from the altitude and speed planned at this point of
        /// the leg (between the last waypoint's and the next's), and a word from the controller when
        /// far off the profile or the heading; on the ground and stopped, the score.
        /// </summary>
        public override void Update(float dt)
        {
            var state = InfiniteRunwayCore.Instance.Aircraft.State;
            Feel(this.gSensor, dt);
            this.gSensor.Update(dt);
            if (!this.Landed && TouchedDown(state))
            {
                this.Landed = true;
                this.landedOutsideRunway = state.CurrentRunway == null;
                this.landingRunway = state.CurrentRunway;
            }
            if (this.Landed)
            {
                if (state.GroundSpeed < 1)
                {
                    this.ComputeScore();
                    this.Complete();
                }
                return;
            }

            int leg = Math.Max(1, this.flightPlan.ActiveLeg);
            var from = this.flightPlan.Waypoints[leg - 1];
            var to = this.flightPlan.Waypoints[leg];
            this.NextWaypoint = to.Coordinate;
            this.NextWaypointName = to.Name;
            AirportManager.Offset(to.Latitude, to.Longitude, state.Location, out double east, out double north);
            AirportManager.Offset(to.Latitude, to.Longitude, from.Coordinate, out double legEast, out double legNorth);
            float left = MathHelper.Clamp((float)Math.Sqrt((east * east + north * north) / (legEast * legEast + legNorth * legNorth)), 0, 1);
            float altitudeOffset = Math.Abs(state.AltitudeMSL * 3.28084f - MathHelper.Lerp(to.Altitude, from.Altitude, left));
            float speedOffset = Math.Abs(state.IndicatedAirspeedKts - MathHelper.Lerp(to.Speed, from.Speed, left));
            this.totalAltitudeOffsets += altitudeOffset * dt;
            this.totalSpeedOffsets += speedOffset * dt;

            // The controller speaks at most every 30 seconds (the timeout is in milliseconds).
            this.ATCMessageTimeout -= (int)(dt * 1000);
            float heading = (float)state.Location.Bearing(to.Coordinate);
            if (this.ATCMessageTimeout <= 0 && (altitudeOffset > 500 || Math.Abs((state.HeadingTrue - heading + 540) % 360 - 180) > 30))
            {
                this.ShowMessage(string.Format("SKW5378, turn heading {0:000}, check altitude {1:F0} feet.", heading, MathHelper.Lerp(to.Altitude, from.Altitude, left)), 10);
                this.lastHeading = heading;
                this.ATCMessageTimeout = 30000;
            }
        }

        /// <summary>
        /// Adds a leg to a waypoint with a target altitude, recommended speed, switching distance
        /// and wind.
        /// </summary>
        public void CreateNavigationAction(IWaypoint waypoint, float altitude, float recommendedSpeed, float distanceToSwitch, float windVelocity, float gusts, bool showMessage)
        {
            this.flightPlan.CreateNavigationAction((FlightPlanWaypoint)waypoint, altitude, recommendedSpeed, distanceToSwitch, windVelocity, gusts, showMessage);
        }

        #endregion Methods
    }
}
