using System;
using System.Collections.Generic;
using System.Text;
using BEPUphysics.Constraints.TwoEntity.Joints;
using System.Net.Http;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Scores a multiplayer flight for the ATC side: keeps the rule violations and landings seen
	/// during the flight.
	/// </summary>
	public class ATCFlightAnalyzer : FlightAnalyzer
	{
		/// <summary>
		/// Flight-rating update threshold, in the same units as the dt passed to Update.
		/// </summary>
		private const float flightRatingUpdateThreshold = 300f;
		private List<RuleViolationInstance> violations;
		private List<LandingInfo> landings;

		private float autopilotOnTime;
		private float maxG;
		private float gUpdateFrequency;

		private float lastSentRating;

        /// <summary>
        /// Starts at zero, so the first rating update waits a full interval.
        /// </summary>
        private float flightRatingUpdateTime = 0;

		private ATCRule airspaceViolationRule;
		private float airspaceViolationTime;

		private static int OverspeedViolationThreshold;
		private ATCRule flightOverspeedRule;
		private float flightOverspeedTime;

		private StringBuilder builder;

		private ATCRule airportClassViolationRule;
		private float airportClassViolationTime;

		private ATCRule runwayCampingRule;
		private float runwayCheck;
		private float timeIdleOnRunway;

        private bool warningShown;
        private bool disconnectionShown;

        private RunwayEndDefinition closestRunwayEnd;

		private ATCRule groundOverspeedRule;
		private float groundOverspeedTime;

		private float groundOverspeedCheckTime;

		protected ATCRule aerobaticsViolationRule;
	    private bool aerobaticManeuversTrigger;
	    private float aerobaticManeuversTotal;

	    private void aircraft_AircraftLanded(object sender, EventArgs e)
	    {

	    }

	    /// <summary>
	    /// Calls base.Update first, then runs each check once per frame with the same dt.
	    /// </summary>
	    public override void Update(float dt)
	    {
	        base.Update(dt);

            // Aerobatic detection runs only while the active state is a GameplayScreen; every
            // other check runs on every screen.
            if (Program.ActiveState is GameplayScreen)
	            UpdateAerobaticDetection(dt);


	        // Copies the provider's vertical speed onto the aircraft before the checks below run,
	        // so they all see this frame's value.
	        aircraft.VerticalSpeed = Provider.VerticalSpeed;

	        UpdateAutopilotStatus(dt);
            UpdateGForces(dt);
	        UpdateAirspaceViolations(dt);
	        UpdateAirportClassViolation(dt);

	        UpdateTaxiSpeed(dt);
	        UpdateFlightRating(dt);


	        UpdateRunwayTime(dt);
	        CheckRunwayProximity(dt);
	        CheckAirplaneProximity(dt);
	    }

	    private void UpdateAutopilotStatus(float dt)
	    {

	    }

	    private void UpdateGForces(float dt)
	    {

	    }

	    private void UpdateFlightRating(float dt)
	    {

	    }

	    /// <summary>
	    /// Static, so it needs no analyzer instance.
	    /// </summary>
	    public static void UploadFlightRating()
	    {

	    }

	    private void UpdateAirspaceViolations(float dt)
	    {

	    }

	    /// <summary>
	    /// The multiplier scales how much this rule instance counts.
	    /// </summary>
	    private void AddViolation(ATCRule rule, float multiplier)
	    {

	    }

	    protected override void UpdateFlightSpeed(float dt)
	    {

	    }

	    private void UpdateAirportClassViolation(float dt)
	    {

	    }

	    private void UpdateRunwayTime(float dt)
	    {

	    }

	    private void CheckRunwayProximity(float dt)
	    {

	    }

	    private void CheckAirplaneProximity(float dt)
	    {

	    }

	    private void UpdateTaxiSpeed(float dt)
	    {

	    }

	    public bool AerobaticManeuversTrigger
	    {
	        set
	        {

	        }
	    }

	    public float AerobaticManeuversTotal
	    {
	        set
	        {

	        }
	    }

	    private void UpdateAerobaticDetection(float dt)
	    {

	    }
	}
}
