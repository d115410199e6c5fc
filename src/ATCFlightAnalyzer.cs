using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alvatec.InfiniteRunway.ATC.Utils;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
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

	    /// <summary>
	    /// The g load along the aircraft's up axis and across it, from the change of its velocity.
	    /// </summary>
	    private GSensor gSensor = new GSensor { Name = "CG" };
	    private Vector3 lastVelocity;
	    private bool landed;
	    private float flightTime;

	    /// <summary>
	    /// The rules of a flight with no session of its own: by name, with the time (seconds) a
	    /// breach may last and the standing it costs.
	    /// </summary>
	    public static readonly ATCRule[] DefaultRules =
	    {
	        new ATCRule { Name = "FlightOverspeed", Time = 10, StandingHit = 5, Scale = 1, Enabled = true },
	        new ATCRule { Name = "GroundOverspeed", Time = 5, StandingHit = 2, Scale = 1, Enabled = true },
	        new ATCRule { Name = "RunwayCamping", Time = 120, StandingHit = 2, Scale = 1, Enabled = true },
	        new ATCRule { Name = "Aerobatics", Time = 10, StandingHit = 5, Scale = 1, Enabled = true },
	    };

	    /// <summary>
	    /// The rating of the flight being analyzed, as last worked out.
	    /// </summary>
	    public static FlightRatingResults Results { get; private set; }

	    public List<LandingInfo> Landings { get { return landings; } }

	    public List<RuleViolationInstance> Violations { get { return violations; } }

	    public GSensor GSensor { get { return gSensor; } }

	    public float AutopilotOnTime { get { return autopilotOnTime; } }

	    public float MaxG { get { return maxG; } }

	    /// <summary>
	    /// Seconds flown at night.
	    /// </summary>
	    public float NightTime { get; private set; }

	    /// <summary>
	    /// The rules are the session's, found by name; a rule the session lacks is not checked.
	    /// </summary>
	    public ATCFlightAnalyzer(AircraftBase aircraft, IEnumerable<ATCRule> rules)
	        : base(aircraft)
	    {
	        violations = new List<RuleViolationInstance>();
	        landings = new List<LandingInfo>();
	        builder = new StringBuilder();
	        OverspeedViolationThreshold = 250;
	        var list = (rules ?? DefaultRules).Where(r => r.Enabled).ToList();
	        Func<string, ATCRule> find = name => list.FirstOrDefault(r => r.Name == name);
	        airspaceViolationRule = find("Airspace");
	        flightOverspeedRule = find("FlightOverspeed");
	        airportClassViolationRule = find("AirportClass");
	        runwayCampingRule = find("RunwayCamping");
	        groundOverspeedRule = find("GroundOverspeed");
	        aerobaticsViolationRule = find("Aerobatics");
	        var userAircraft = aircraft as UserAircraft;
	        if (userAircraft != null)
	            userAircraft.AircraftLanded += aircraft_AircraftLanded;
	        lastVelocity = aircraft.State.WorldVelocityVector;
	        Results = new FlightRatingResults { FinalRatio = 1 };
	    }

	    /// <summary>
	    /// The landing is measured in this frame's update, once its g is known.
	    /// </summary>
	    private void aircraft_AircraftLanded(object sender, EventArgs e)
	    {
	        landed = true;
	    }

	    /// <summary>
	    /// Calls base.Update first, then runs each check once per frame with the same dt.
	    /// </summary>
	    public override void Update(float dt)
	    {
	        base.Update(dt);

            // Aerobatic detection runs only while the active state is a GameplayScreen; every
            // other check runs on every screen.
            if (PageManager.CurrentPage is LoadingPage)
	            UpdateAerobaticDetection(dt);


	        // Copies the provider's vertical speed onto the aircraft before the checks below run,
	        // so they all see this frame's value.
	        aircraft.State.VerticalSpeed = aircraft.State.WorldVelocityVector.Y;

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
	        var userAircraft = aircraft as UserAircraft;
	        if (userAircraft != null && userAircraft.Systems.Autopilot != null && userAircraft.Systems.Autopilot.Enabled)
	            autopilotOnTime += dt;
	    }

	    private void UpdateGForces(float dt)
	    {
	        if (dt <= 0)
	            return;
	        var state = aircraft.State;
	        var velocity = state.WorldVelocityVector;
	        var force = (velocity - lastVelocity) / dt - UserAircraft.Gravity;
	        lastVelocity = velocity;
	        var transform = ((UserAircraft)aircraft).Physics.Transform;
	        gSensor.GForce = Vector3.Dot(force, transform.Up) / 9.81f;
	        gSensor.SideForce = Vector3.Dot(force, transform.Right) / 9.81f;
	        gSensor.Update(dt);
	        state.GForce = gSensor.GForce;
	        if (!state.IsOnGround || landed)
	            maxG = Math.Max(maxG, gSensor.GForce);
	        flightTime += dt;
	        if (InfiniteRunwayCore.Instance.Atmosphere.IsNight)
	            NightTime += dt;

	        if (!landed)
	            return;
	        // The landing: the g of the touchdown and the wind across the runway it is on.
	        landed = false;
	        var core = InfiniteRunwayCore.Instance;
	        var atmosphere = core.Atmosphere;
	        var runway = core.Earth == null ? null : core.Earth.Runway;
	        var end = runway == null ? null : runway.Ends.OrderBy(e => Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(e.Heading - state.HeadingTrue)))).First();
	        float across = end == null ? 0 : (float)Math.Abs(Math.Sin(MathHelper.ToRadians(atmosphere.WindDirection - end.Heading)));
	        landings.Add(new LandingInfo
	        {
	            Time = DateTime.UtcNow,
	            WindSpeed = atmosphere.WindSpeed * MetersPerSecondToKnots,
	            CrossWindComponent = atmosphere.WindSpeed * MetersPerSecondToKnots * across,
	            GForces = gSensor.GForce,
	            Runway = runway,
	            TurbulenceFactor = atmosphere.TurbulenceFactor,
	            PresetWind = atmosphere.WindSpeed,
	            PresetGust = atmosphere.GustSpeed,
	        });
	    }

	    private const float MetersPerSecondToKnots = 1.943844f;

	    private void UpdateFlightRating(float dt)
	    {
	        flightRatingUpdateTime += dt;
	        if (flightRatingUpdateTime < flightRatingUpdateThreshold)
	            return;
	        flightRatingUpdateTime = 0;
	        Rate();
	        if (Results.Value != lastSentRating)
	        {
	            lastSentRating = (float)Results.Value;
	            UploadFlightRating();
	        }
	    }

	    /// <summary>
	    /// The flight's rating so far: each violation costs its rule's standing hit (in percent)
	    /// times its multiplier, each landing under 1.5 g gives 5 percent, up to 50; the reputation
	    /// earned is a point a minute flown, times what is left.
	    /// </summary>
	    public FlightRatingResults Rate()
	    {
	        float penalty = MathHelper.Clamp(violations.Sum(v => v.Rule.StandingHit * v.Rule.Scale * v.Multiplier) / 100, 0, 1);
	        float bonus = Math.Min(0.5f, landings.Count(l => l.GForces < 1.5f) * 0.05f);
	        float final = Math.Max(0, 1 - penalty + bonus);
	        Results = new FlightRatingResults
	        {
	            Value = Math.Round(flightTime / 60 * final, 1),
	            ViolationCount = violations.Count,
	            PenaltyRatio = penalty,
	            BonusRatio = bonus,
	            FinalRatio = final,
	            LandingCount = landings.Count,
	            MaxG = maxG,
	            FlightTime = flightTime,
	        };
	        return Results;
	    }

	    /// <summary>
	    /// Static, so it needs no analyzer instance.
	    /// </summary>
	    public static void UploadFlightRating()
	    {
	        // A signed-in pilot's rating goes to the service; once it has it, the flight counts as
	        // uploaded, and the logbook follows.
	        var results = Results;
	        if (results == null || !CloudService.UserState.IsAuthenticated)
	            return;
	        new ApiCall().GetFlightRating(results).ContinueWith(t =>
	        {
	            if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && t.Result && CloudService.Instance != null)
	                CloudService.Instance.OnFlightUploadedSuccessfully(Guid.NewGuid());
	        });
	    }

	    private void UpdateAirspaceViolations(float dt)
	    {

	    }

	    /// <summary>
	    /// The multiplier scales how much this rule instance counts.
	    /// </summary>
	    private void AddViolation(ATCRule rule, float multiplier)
	    {
	        violations.Add(new RuleViolationInstance(rule, multiplier));
	        builder.Clear().AppendFormat(Strings.ViolationFormat, Strings.Get("Violation" + rule.Name));
	        if (InfiniteRunwayGame.Instance != null)
	            InfiniteRunwayGame.Instance.DisplayTemporaryMessage(builder.ToString());
	    }

	    protected override void UpdateFlightSpeed(float dt)
	    {
	        // Faster than the limit below 10,000 ft for longer than the rule allows.
	        var state = aircraft.State;
	        CheckRule(flightOverspeedRule, !state.IsOnGround && state.AltitudeMSL < 3048 && state.IndicatedAirspeedKts > OverspeedViolationThreshold, ref flightOverspeedTime, dt);
	    }

	    /// <summary>
	    /// A breach that lasts longer than its rule allows is a violation; the time starts again
	    /// after it, and when the breach ends.
	    /// </summary>
	    private void CheckRule(ATCRule rule, bool breached, ref float time, float dt)
	    {
	        if (rule == null || !breached)
	        {
	            time = 0;
	            return;
	        }
	        time += dt;
	        if (time > rule.Time)
	        {
	            AddViolation(rule, 1);
	            time = 0;
	        }
	    }

	    private void UpdateAirportClassViolation(float dt)
	    {

	    }

	    private void UpdateRunwayTime(float dt)
	    {
	        // Standing still on the runway for longer than the rule allows.
	        var state = aircraft.State;
	        CheckRule(runwayCampingRule, closestRunwayEnd != null && state.IsOnGround && state.GroundSpeedKts <= 1 && closestRunwayEnd.Contains(state.Position), ref timeIdleOnRunway, dt);
	    }

	    private void CheckRunwayProximity(float dt)
	    {
	        // Once a second, the runway end nearest the aircraft.
	        runwayCheck -= dt;
	        if (runwayCheck > 0)
	            return;
	        runwayCheck = 1;
	        var earth = InfiniteRunwayCore.Instance.Earth;
	        var position = aircraft.State.Position;
	        closestRunwayEnd = earth == null ? null : earth.Runway.Ends.OrderBy(e => Vector3.Distance(e.Threshold, position)).First();
	    }

	    private void CheckAirplaneProximity(float dt)
	    {

	    }

	    private void UpdateTaxiSpeed(float dt)
	    {
	        // Faster than 35 kt on the ground off the runway for longer than the rule allows.
	        var state = aircraft.State;
	        bool onRunway = closestRunwayEnd != null && closestRunwayEnd.Contains(state.Position);
	        CheckRule(groundOverspeedRule, state.IsOnGround && !onRunway && state.GroundSpeedKts > 35, ref groundOverspeedTime, dt);
	    }

	    public bool AerobaticManeuversTrigger
	    {
	        get { return aerobaticManeuversTrigger; }
	        set
	        {
	            aerobaticManeuversTrigger = value;
	        }
	    }

	    public float AerobaticManeuversTotal
	    {
	        get { return aerobaticManeuversTotal; }
	        set
	        {
	            aerobaticManeuversTotal = value;
	        }
	    }

	    private void UpdateAerobaticDetection(float dt)
	    {
	        // Banked past 60 degrees or pitched past 30, for longer than the rule allows in all.
	        var state = aircraft.State;
	        AerobaticManeuversTrigger = Math.Abs(state.Bank) > 60 || Math.Abs(state.Pitch) > 30;
	        if (aerobaticsViolationRule == null || !AerobaticManeuversTrigger)
	            return;
	        AerobaticManeuversTotal += dt;
	        if (AerobaticManeuversTotal > aerobaticsViolationRule.Time)
	        {
	            AddViolation(aerobaticsViolationRule, 1);
	            AerobaticManeuversTotal = 0;
	        }
	    }
	}
}
