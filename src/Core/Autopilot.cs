/*
 * Flies the aircraft by overriding its roll, pitch and throttle axes through a chain of PID
 * controllers, one for each AutopilotControllerType. Lock flags choose which loops run, and
 * switching a lock on resets its controller. Activate needs FlightCommands and AircraftState set
 * first. After that, Update is called each step: it refreshes the gains by altitude once a second
 * and drops out at the limits in AutoDeactivate. It then works out heading and vertical-speed
 * targets from the locks, the NAV waypoint or the runway approach and feeds them down to the axes.
 * Targets are in degrees, feet, feet a second and knots.
 */
using System;
using System.Collections.Generic;
using Alvatec.Framework;
using MathHelper = Microsoft.Xna.Framework.MathHelper;

namespace Alvatec.InfiniteRunway.Core
{
    public class Autopilot
    {

        #region Locks

        /// <summary>
        /// Each lock says whether its loop runs. The Enable properties set them, and Status reports
        /// four of them.
        /// </summary>
        private bool bankAngle;
        private bool heading;
        private bool climbRate;
        private bool altitude;
        private bool speed;
        private bool autolandBrakesApplied;



        /// <summary>
        /// The heading and the vertical speed (ft/s) held at the start of an approach until the
        /// localizer and the glide slope are captured.
        /// </summary>
        private float autolandInitialVS;
        private float autolandInitialHDG;
        /// <summary>
        /// Each path starts at Capturing when the approach is switched on. Once Captured, it stays
        /// so until the approach is switched on again.
        /// </summary>
        private AutolandState autolandGlideSlopeState;
        private AutolandState autolandLocalizerState;
        private bool approach;
        #endregion


        #region Options


        private bool enableAirspeedClimb;

        private SpeedHoldMode speedHoldMode;
        public event EventHandler SpeedHoldModeChanged;
        private bool autoVerticalSpeed;
        private float targetSpeed;
        private bool negativeClimbRate;
        private float targetClimbRate;
        private float targetHeading;
        private float targetAltitude;
        private float targetBankAngle;
        #endregion

        /// <summary>
        /// Altitudes and vertical speeds are set in feet (and feet a second); the aircraft's state
        /// is in meters.
        /// </summary>
        private const float MetersToFeet = 3.28084f;

        /// <summary>
        /// The runway an approach flies to: its glide path (touchdown point and angle) and its
        /// course (degrees); none until a runway is chosen.
        /// </summary>
        public GlidePathInfo GlidePath { get; set; }

        /// <summary>
        /// The runway's course in degrees. It is compared with the bearing to touchdown and is held
        /// during the flare.
        /// </summary>
        public float RunwayHeading { get; set; }

        public event EventHandler TargetAltitudeChanged;
        public event EventHandler TargetHeadingChanged;
        public event EventHandler TargetClimbRateChanged;
        public event EventHandler TargetSpeedChanged;

        public FlightCommands FlightCommands
        {
			get { return fcs; } set { fcs = value; }
        }


        public AircraftState AircraftState
        {
			get { return aircraftState; } set { aircraftState = value; }
        }

        /// <summary>
        /// Read only while NAV mode is on. The aircraft systems copy the GPS's next waypoint into
        /// it each step while NAV is active.
        /// </summary>
        public Coordinate TargetWaypoint
        {
			get; set;
        }

		public bool EnableNavMode
        {
			get { return enableNavMode; } set { enableNavMode = value; }
        }

        /// <summary>
        /// When true, the autopilot can engage on the ground and AutoDeactivate never disengages
        /// it.
        /// </summary>
        public bool DisableAutoDisengage
        {
			get { return disableAutoDisengage; } set { disableAutoDisengage = value; }
        }

        public bool EnableBankAngle
        {
			// Each Enable setter resets its controller only when the lock goes from off to on, so
			// setting it on again in flight keeps the controller's running state.
			get { return bankAngle; } set { if (value && !bankAngle) bankAngleController.Reset(); bankAngle = value; }
        }

		public bool EnableHeading
        {
			get { return heading; } set { if (value && !heading) headingController.Reset(); heading = value; }
        }

		public bool EnableClimbRate
        {
			get { return climbRate; } set { if (value && !climbRate) climbRateController.Reset(); climbRate = value; }
        }

		public bool EnableAltitude
        {
			get { return altitude; } set { if (value && !altitude) altitudeController.Reset(); altitude = value; }
        }

        public bool EnableSpeed
        {
			get { return speed; } set { if (value && !speed) speedController.Reset(); speed = value; }
        }

		public bool EnableApproach
        {
			get { return approach; }
			set
			{
				// The capture values are taken only when there is a state to read. Without one,
				// approach is still set and the old values stay.
				if (value && !approach && aircraftState != null)
				{
					// The approach starts from where the aircraft flies now: it keeps this heading and
					// vertical speed until each path is captured.
					autolandInitialVS = aircraftState.VerticalSpeed * MetersToFeet;
					autolandInitialHDG = aircraftState.HeadingMagnetic;
					autolandGlideSlopeState = autolandLocalizerState = AutolandState.Capturing;
					autolandBrakesApplied = false;
					approachGlideSlopeController.Reset();
					approachLocalizerController.Reset();
				}
				approach = value;
			}
        }

		public bool EnableAirspeedClimb
        {
			get { return enableAirspeedClimb; } set { if (value && !enableAirspeedClimb) airspeedClimbController.Reset(); enableAirspeedClimb = value; }
        }

        public SpeedHoldMode SpeedHoldMode
        {
			get { return speedHoldMode; }
			set
			{
				// Choosing Pitch switches the airspeed-on-pitch loop on, and any other mode
				// switches it off. Setting the same mode again does nothing and raises no event.
				if (speedHoldMode == value) return;
				speedHoldMode = value;
				EnableAirspeedClimb = value == SpeedHoldMode.Pitch;
				SpeedHoldModeChanged?.Invoke(this, EventArgs.Empty);
			}
        }

        public float TargetHeading
        {
			// The value is wrapped into 0 to 360 before the comparison, so -10 becomes 350 and 370
			// becomes 10. Only a real change raises TargetHeadingChanged.
			get { return targetHeading; } set { value = (value % 360 + 360) % 360; if (targetHeading == value) return; targetHeading = value; TargetHeadingChanged?.Invoke(this, EventArgs.Empty); }
        }

		public float TargetAltitude
        {
			get { return targetAltitude; }
			set
			{
				if (targetAltitude == value) return;
				// Example: with a climb rate of 10 ft/s and the aircraft at 3000 ft, a new target
				// of 2000 ft gives -10 and a target of 4000 ft gives +10; only the sign changes.
				// TargetClimbRateChanged fires before TargetAltitudeChanged.
				targetAltitude = value;
				// With automatic vertical speed the climb rate turns toward the new altitude.
				if (autoVerticalSpeed && aircraftState != null)
					TargetClimbRate = Math.Abs(targetClimbRate) * (value < aircraftState.AltitudeMSL * MetersToFeet ? -1 : 1);
				TargetAltitudeChanged?.Invoke(this, EventArgs.Empty);
			}
        }

		public float TargetSpeed
        {
			get { return targetSpeed; } set { if (targetSpeed == value) return; targetSpeed = value; TargetSpeedChanged?.Invoke(this, EventArgs.Empty); }
        }

        public float TargetBankAngle
        {
			// Raises no event and does no wrapping. In heading, NAV or approach mode, Update
			// overwrites this each step with the heading controller's output.
			get { return targetBankAngle; } set { targetBankAngle = value; }
        }

		public float TargetClimbRate
        {
			get { return targetClimbRate; } set { if (targetClimbRate == value) return; targetClimbRate = value; negativeClimbRate = value < 0; TargetClimbRateChanged?.Invoke(this, EventArgs.Empty); }
        }

		public PIDController BankAngleController
        {
			get { return bankAngleController; } set { bankAngleController = value; }
        }

        public PIDController HeadingController
        {
			get { return headingController; } set { headingController = value; }
        }

        public PIDController AirspeedClimbController
        {
			get { return airspeedClimbController; } set { airspeedClimbController = value; }
        }

		public PIDController ClimbRateController
        {
			get { return climbRateController; } set { climbRateController = value; }
        }

        public PIDController AltitudeController
        {
			get { return altitudeController; } set { altitudeController = value; }
        }
        public PIDController SpeedController
        {
			get { return speedController; } set { speedController = value; }
        }

        public PIDController ApproachGlideSlopeController
        {
			get { return approachGlideSlopeController; } set { approachGlideSlopeController = value; }
        }

        public PIDController ApproachLocalizerController
        {
			get { return approachLocalizerController; } set { approachLocalizerController = value; }
        }

		/// <summary>
		/// All controllers
		/// </summary>
		private List<PIDController> Controllers;

        #region Controllers

        private PIDController bankAngleController;
        private PIDController headingController;
        private PIDController airspeedClimbController;
        private PIDController climbRateController;
        private PIDController altitudeController;
        private PIDController speedController;
        private PIDController approachGlideSlopeController;
        private PIDController approachLocalizerController;

        #endregion

        private bool enabled;

        public bool Enabled
        {
            get { return enabled; }
            set
			{
				// Setting true goes through Activate, which may refuse and leave the autopilot
				// off. Setting false always deactivates, even when it is already off.
				if (value) Activate();
				else Deactivate();
			}
        }

        /// <summary>
        /// The modes in force, none while the autopilot is off.
        /// </summary>
        public AutopilotStatus Status
        {
            get
            {
                // The bank-angle, approach and NAV locks have no flag here, so with only those on,
                // no flags are set.
                if (!enabled) return AutopilotStatus.Off;
                return (altitude ? AutopilotStatus.Altitude : 0) | (climbRate ? AutopilotStatus.VerticalSpeed : 0)
                    | (heading ? AutopilotStatus.Heading : 0) | (speed ? AutopilotStatus.Speed : 0);
            }
        }

		/// <summary>
		/// Each constructor sets this to the newest autopilot. Dispose clears it only if it still
		/// points to this instance.
		/// </summary>
		private static Autopilot Instance;

		private float autoVerticalSpeedTimeThreshold;
		/// <summary>
		/// Seconds since the gains were last refreshed from the altitude; Update refreshes them
		/// once this reaches one second.
		/// </summary>
		private float autopilotParameterRefreshTime;
		private float headingUpdateCount;
        private FlightCommands fcs;
        private AircraftState aircraftState;
        private bool enableNavMode;
        private bool disableAutoDisengage;

        /// <summary>
        /// Engages the locks set on the page; with none set it holds the present heading and
        /// altitude. Each controller starts from where its control stands, so nothing jumps. On
        /// the ground it stays off, as it would let go there at once.
        /// </summary>
        public void Activate()
        {
            // A refusal leaves enabled and the locks as they were.
            if (fcs == null || aircraftState == null || aircraftState.IsOnGround && !disableAutoDisengage) return;
            // NAV mode counts as a lock here, so with only NAV set no heading or altitude hold is
            // added.
            if (!(bankAngle || heading || climbRate || altitude || speed || approach || enableNavMode))
            {
                TargetHeading = aircraftState.HeadingMagnetic;
                // The target is the present altitude, which is not below itself, so automatic
                // vertical speed leaves the climb rate positive.
                TargetAltitude = aircraftState.AltitudeMSL * MetersToFeet;
                heading = altitude = true;
            }
            // The controllers are reset from the present axis values before enabled is set, so the
            // first Update starts from them.
            ResetControllers();
            enabled = true;
            aircraftState.IsAutopilotOn = true;
        }

        /// <summary>
        /// Gives the controls back: the stick to the pilot, the throttle where it stands.
        /// </summary>
        public void Deactivate()
        {
            enabled = false;
            if (aircraftState != null) aircraftState.IsAutopilotOn = false;
            if (fcs == null) return;
            fcs.RollAxis.Override = false;
            fcs.PitchAxis.Override = false;
            // The locks stay set, so the next Activate takes up the same modes. The throttle is
            // handed back only while the speed lock is on.
            if (speed) ReleaseThrottle();
        }

        private void ReleaseThrottle()
        {
            var axis = fcs.ThrottleAxis;
            if (!axis.Override) return;
            // Keeps the gap between the axis's present Value and its AxisValue as AdditionalValue,
            // so that gap survives when the override is dropped.
            axis.AdditionalValue = axis.Value - axis.AxisValue;
            axis.Override = false;
        }

        /// <summary>
        /// One controller per AutopilotControllerType, in that order, with no gains until the
        /// aircraft's definition gives them.
        /// </summary>
        public Autopilot()
		{
            Controllers = new List<PIDController>();
            // The lookups by (int)type below match only while the enum's values run 0, 1, 2 and so
            // on, because the list is filled in the order Enum.GetValues yields them.
            foreach (AutopilotControllerType type in Enum.GetValues(typeof(AutopilotControllerType)))
                Controllers.Add(new PIDController());
            bankAngleController = Controllers[(int)AutopilotControllerType.BankAngle];
            headingController = Controllers[(int)AutopilotControllerType.Heading];
            airspeedClimbController = Controllers[(int)AutopilotControllerType.AirspeedClimb];
            climbRateController = Controllers[(int)AutopilotControllerType.ClimbRate];
            altitudeController = Controllers[(int)AutopilotControllerType.Altitude];
            speedController = Controllers[(int)AutopilotControllerType.Speed];
            approachGlideSlopeController = Controllers[(int)AutopilotControllerType.ApproachGlideSlope];
            approachLocalizerController = Controllers[(int)AutopilotControllerType.ApproachLocalizer];
            // Automatic vertical speed is on and the climb rate is 10 ft/s by default. Both are
            // set through the fields, so no events fire.
            autoVerticalSpeed = true;
            targetClimbRate = 10;
            Instance = this;
		}

        /// <summary>
        /// Takes the gains of the aircraft's definition; advanced steps change them with the
        /// altitude.
        /// </summary>
        public void Initialize(AutopilotDefinition definition)
        {
            // A null definition or a null array leaves the controllers as they were built. Two
            // entries with the same Type leave the parameters of the later one.
            foreach (var controller in definition?.Controllers ?? new PIDControllerDefinition[0])
                Controllers[(int)controller.Type].Parameters = controller;
            foreach (var advanced in definition?.AdvancedDefinition ?? new AdvancedPIDControllerDefinition[0])
            {
                Controllers[(int)advanced.Type].AdvancedParameters = advanced;
                Controllers[(int)advanced.Type].EnableParameterUpdates = true;
            }
        }

        /// <summary>
        /// The cascade: heading (or the localizer, or the NAV waypoint) gives a bank angle, the
        /// bank angle the roll; altitude (or the glide slope) gives a vertical speed, the vertical
        /// speed the pitch; speed the throttle, or the pitch when speed is held by climbing.
        /// </summary>
		public void Update(float dt)
		{
            // AircraftState and FlightCommands must be set whenever the autopilot is enabled. A
            // zero or negative step does nothing.
            if (!enabled || dt <= 0) return;
            var state = aircraftState;
            float altitudeFeet = state.AltitudeMSL * MetersToFeet;
            float verticalSpeed = state.VerticalSpeed * MetersToFeet;
            // The timer resets to zero rather than subtracting one second, so with 0.3 s steps the
            // refresh comes every 1.2 s.
            autopilotParameterRefreshTime += dt;
            if (autopilotParameterRefreshTime >= 1)
            {
                autopilotParameterRefreshTime = 0;
                foreach (var controller in Controllers)
                    controller.UpdateParameters(altitudeFeet);
            }
            // AutoDeactivate may switch the autopilot off, so enabled is checked again before any
            // axis is driven.
            AutoDeactivate();
            if (!enabled) return;

            if (enableNavMode)
            {
                // The initial great-circle bearing from here to the waypoint, from -180 to 180
                // degrees, which the TargetHeading setter wraps into 0 to 360. Example: with both
                // points on the equator and the waypoint to the east, this is atan2(sin dLon, 0) =
                // 90.
                var from = state.Location;
                var to = TargetWaypoint;
                double lat1 = MathHelper.ToRadians((float)from.Latitude), lat2 = MathHelper.ToRadians((float)to.Latitude), dLon = MathHelper.ToRadians((float)(to.Longitude - from.Longitude));
                TargetHeading = MathHelper.ToDegrees((float)Math.Atan2(Math.Sin(dLon) * Math.Cos(lat2), Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon)));
            }

            float headingTarget = targetHeading;
            float climbRateTarget = targetClimbRate;
            // The approach needs a GlidePath. With the lock on but no path, the plain heading and
            // altitude locks run as usual.
            bool approaching = approach && GlidePath != null;
            // The flare is judged from the capture state left by earlier steps, before this step's
            // checks below.
            bool flare = approaching && autolandGlideSlopeState == AutolandState.Captured && state.AltitudeAGL * MetersToFeet < 50;
            if (approaching)
            {
                if (state.IsOnGround)
                {
                    // Touchdown: idle, brakes once, and the pilot has the aircraft.
                    if (!autolandBrakesApplied && InfiniteRunwayCore.Instance?.Aircraft != null)
                        InfiniteRunwayCore.Instance.Aircraft.IsBraking = true;
                    // The flag is set even when there was no aircraft to brake, so braking is
                    // tried on the first ground contact only.
                    autolandBrakesApplied = true;
                    fcs.ThrottleAxis.OverrideValue = 0;
                    Deactivate();
                    return;
                }
                // The localizer: how far (degrees) the runway's centre line lies to the right, seen
                // from the aircraft; the glide slope: how far the aircraft flies above the path.
                var toTouchdown = GlidePath.Touchdown - state.Position;
                // The bearing is in degrees, measured from -Z toward +X: a touchdown point
                // straight along -Z gives 0, and one along +X gives 90.
                float bearing = MathHelper.ToDegrees((float)Math.Atan2(toTouchdown.X, -toTouchdown.Z));
                // Example: a runway heading of 90 and a bearing of 93 give -3, outside the 2.5
                // degree capture band. Wrapping turns 350 minus 5 into -15 rather than 345.
                float lateral = WrapAngle(RunwayHeading - bearing);
                float vertical = MathHelper.ToDegrees(GlidePath.GetDeviation(state.Position));
                // Capture goes only one way. Within 2.5 degrees, or less than 0.2 degrees above
                // the path (any amount below it counts too), the path becomes and stays captured.
                if (Math.Abs(lateral) < 2.5f) autolandLocalizerState = AutolandState.Captured;
                if (vertical < 0.2f) autolandGlideSlopeState = AutolandState.Captured;
                approachLocalizerController.TargetValue = 0;
                approachLocalizerController.CurrentValue = lateral;
                approachLocalizerController.Update(dt);
                approachGlideSlopeController.TargetValue = 0;
                approachGlideSlopeController.CurrentValue = vertical;
                approachGlideSlopeController.Update(dt);
                // The localizer output is added to the runway heading, so it acts as a heading
                // correction in degrees.
                headingTarget = autolandLocalizerState == AutolandState.Captured ? RunwayHeading + approachLocalizerController.Output : autolandInitialHDG;
                // On the slope, the base descent is the ground speed times the tangent of the path
                // angle. Example: 60 m/s is about 196.9 ft/s, and a 3 degree path (Math.Tan takes
                // Angle as radians) gives about -10.3 ft/s, plus the controller's correction.
                climbRateTarget = autolandGlideSlopeState == AutolandState.Captured
                    ? -state.GroundSpeed * MetersToFeet * (float)Math.Tan(GlidePath.Angle) + approachGlideSlopeController.Output : autolandInitialVS;
                // The flare: below 50 ft, along the runway, sinking slowly, the throttle closed.
                if (flare)
                {
                    headingTarget = RunwayHeading;
                    climbRateTarget = -5;
                }
            }

            if (heading || enableNavMode || approaching)
            {
                headingController.TargetValue = 0;
                // The signed difference goes in negated against a target of 0. Example: a target
                // of 10 and a heading of 350 wrap to a difference of 20, fed in as -20, so the
                // turn takes the short way across north.
                headingController.CurrentValue = -WrapAngle(headingTarget - state.HeadingMagnetic);
                headingController.Update(dt);
                targetBankAngle = headingController.Output;
            }
            // With bank angle as the only lock, roll is driven toward TargetBankAngle as last set
            // from outside.
            if (heading || enableNavMode || approaching || bankAngle)
            {
                bankAngleController.TargetValue = targetBankAngle;
                bankAngleController.CurrentValue = state.Bank;
                bankAngleController.Update(dt);
                fcs.RollAxis.OverrideValue = bankAngleController.Output;
            }
            else fcs.RollAxis.Override = false;

            if (speed && enableAirspeedClimb)
            {
                // Too fast, the nose comes up; too slow, it goes down.
                airspeedClimbController.TargetValue = state.IndicatedAirspeedKts;
                airspeedClimbController.CurrentValue = targetSpeed;
                airspeedClimbController.Update(dt);
                fcs.PitchAxis.OverrideValue = airspeedClimbController.Output;
            }
            else if (altitude || climbRate || approaching)
            {
                if (altitude && !approaching)
                {
                    altitudeController.TargetValue = targetAltitude;
                    altitudeController.CurrentValue = altitudeFeet;
                    altitudeController.Update(dt);
                    // With the vertical-speed lock also on, the altitude loop's output is held
                    // within plus or minus the set climb rate. Example: a rate of 10 and an output
                    // of 25 give 10. Without that lock the output passes unclamped.
                    climbRateTarget = climbRate ? MathHelper.Clamp(altitudeController.Output, -Math.Abs(climbRateTarget), Math.Abs(climbRateTarget)) : altitudeController.Output;
                }
                climbRateController.TargetValue = climbRateTarget;
                climbRateController.CurrentValue = verticalSpeed;
                climbRateController.Update(dt);
                fcs.PitchAxis.OverrideValue = climbRateController.Output;
            }
            else fcs.PitchAxis.Override = false;

            if (speed && !enableAirspeedClimb)
            {
                speedController.TargetValue = targetSpeed;
                speedController.CurrentValue = state.IndicatedAirspeedKts;
                speedController.Update(dt);
                // In the flare the throttle is forced to 0 whatever the speed loop asks. With
                // speed unlocked, the throttle is not touched here.
                fcs.ThrottleAxis.OverrideValue = flare ? 0 : speedController.Output;
            }
		}

        /// <summary>
        /// An angle in degrees between -180 and 180.
        /// </summary>
        private static float WrapAngle(float degrees)
        {
            // Example: 190 becomes -170 and -200 becomes 160.
            return MathHelper.ToDegrees(MathHelper.WrapAngle(MathHelper.ToRadians(degrees)));
        }

		/// <summary>
		/// Private counterpart to Deactivate. DisableAutoDisengage is the flag that governs
		/// automatic disengagement: the autopilot lets go on the ground (but for an approach), after
		/// a crash, or past 60 degrees of bank or 30 of pitch.
		/// </summary>
		private void AutoDeactivate()
        {
            var state = aircraftState;
            // Returns before the state is read, so with this flag set the limits never apply.
            if (disableAutoDisengage) return;
            // On the ground the autopilot stays on only while the approach lock is set. Bank and
            // Pitch are compared in degrees.
            if (state.IsCrashed || state.IsOnGround && !approach || Math.Abs(state.Bank) > 60 || Math.Abs(state.Pitch) > 30)
                Deactivate();
        }

        /// <summary>
        /// Each controller starts from the control, or the target of the next controller, that it
        /// drives as it stands now.
        /// </summary>
        private void ResetControllers()
        {
            bankAngleController.InitialOutput = fcs.RollAxis.Value;
            headingController.InitialOutput = aircraftState.Bank;
            // Both loops that drive pitch start from the pitch axis. The altitude loop, which
            // drives vertical speed, starts from the present vertical speed in ft/s.
            airspeedClimbController.InitialOutput = climbRateController.InitialOutput = fcs.PitchAxis.Value;
            altitudeController.InitialOutput = aircraftState.VerticalSpeed * MetersToFeet;
            speedController.InitialOutput = fcs.ThrottleAxis.Value;
            // InitialOutput is set on each controller before this loop resets them all, the
            // approach pair included.
            foreach (var controller in Controllers)
                controller.Reset();
        }

		public void RestoreState(AutopilotState state)
        {
            // The targets go through their setters, so wrapping and change events apply. Restoring
            // the altitude may flip the climb rate's sign, and the next line then overwrites it
            // with the stored rate.
            TargetHeading = state.TargetHeading;
            TargetAltitude = state.TargetAltitude;
            TargetClimbRate = state.TargetClimbRate;
            TargetSpeed = state.TargetSpeed;
            // The locks are written to the fields, which skips the per-lock resets. Enabled then
            // runs Activate, which resets every controller, or Deactivate.
            heading = state.EnableHeading;
            altitude = state.EnableAltitude;
            climbRate = state.EnableClimbRate;
            speed = state.EnableSpeed;
            Enabled = state.Enabled;
        }

        public void Dispose()
        {
            Deactivate();
            if (Instance == this) Instance = null;
        }

		enum AutolandState{
			Capturing,
			Captured
		}
    }
}
