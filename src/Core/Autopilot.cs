using System;
using System.Collections.Generic;
using Alvatec.Framework;
using MathHelper = Microsoft.Xna.Framework.MathHelper;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Holds the lock flags, their targets and one PIDController per axis. The Enable* properties
    /// toggle the corresponding locks.
    /// </summary>
    public class Autopilot
    {

        #region Locks

        /// <summary>
        /// Each lock flag below backs one Enable* property. Approach covers both the glide slope
        /// and the localizer controllers.
        /// </summary>
        private bool bankAngle;
        private bool heading;
        private bool climbRate;
        private bool altitude;
        private bool speed;
        private bool autolandBrakesApplied;



        /// <summary>
        /// Vertical speed and heading captured when autoland begins, kept as the starting point for
        /// the approach.
        /// </summary>
        private float autolandInitialVS;
        private float autolandInitialHDG;
        /// <summary>
        /// Glide slope and localizer are tracked separately, each moving from Capturing to Captured
        /// on its own.
        /// </summary>
        private AutolandState autolandGlideSlopeState;
        private AutolandState autolandLocalizerState;
        private bool approach;
        #endregion


        #region Options


        private bool enableAirspeedClimb;

        /// <summary>
        /// Changing the hold mode raises SpeedHoldModeChanged so listeners can react.
        /// </summary>
        private SpeedHoldMode speedHoldMode;
        public event EventHandler SpeedHoldModeChanged;
        private bool autoVerticalSpeed;
        private float targetSpeed;
        /// <summary>
        /// Records whether the climb-rate target is negative, separately from its magnitude.
        /// </summary>
        private bool negativeClimbRate;
        private float targetClimbRate;
        #endregion

        public event EventHandler TargetAltitudeChanged;
        public event EventHandler TargetHeadingChanged;
        public event EventHandler TargetClimbRateChanged;
        public event EventHandler TargetSpeedChanged;

        public FlightCommands FlightCommands
        {
			set { }
        }


        public AircraftState AircraftState
        {
			set { }
        }

        public Coordinate TargetWaypoint
        {
			set { }
		}

		public bool EnableNavMode
        {
			set { }
        }

        public bool DisableAutoDisengage
        {
			set { }
        }

        public bool EnableBankAngle
        {
			set { }
		}

		public bool EnableHeading
        {
			set { }
		}

		public bool EnableClimbRate
        {
			set { }
		}

		public bool EnableAltitude
        {
			set { }
		}

        public bool EnableSpeed
        {
			set { }
		}

		public bool EnableApproach
        {
			set { }
		}

		public bool EnableAirspeedClimb
        {
			set { }
        }

        public SpeedHoldMode SpeedHoldMode
        {
			set { }
        }

        public float TargetHeading
        {
			set { }
        }

		public float TargetAltitude
        {
			set { }
        }

		public float TargetSpeed
        {
			set { }
        }

        public float TargetBankAngle
        {
			set { }
        }

		public float TargetClimbRate
        {
			set { }
        }

		public PIDController BankAngleController
        {
			set { }
        }

        public PIDController HeadingController
        {
			set { }
        }

        public PIDController AirspeedClimbController
        {
			set { }
        }

		public PIDController ClimbRateController
        {
			set { }
        }

        public PIDController AltitudeController
        {
			set { }
        }
        public PIDController SpeedController
        {
			set { }
		}

        public PIDController ApproachGlideSlopeController
        {
			set { }
		}

        public PIDController ApproachLocalizerController
        {
			set { }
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
            set
			{
			}
        }

		/// <summary>
		/// A single static reference shared by all Autopilot objects.
		/// </summary>
		private static Autopilot Instance;

		/// <summary>
		/// Timing accumulators used by Update. All are in the same units as dt.
		/// </summary>
		private float autoVerticalSpeedTimeThreshold;
		private float autopilotParameterRefreshTime;
		private float headingUpdateCount;
        private FlightCommands fcs;
        private AircraftState aircraftState;
        private bool enableNavMode;
        private bool disableAutoDisengage;

        public void Activate()
        {
        }

        public void Deactivate()
        {
        }

        public Autopilot()
		{
		}

		public void Update(float dt)
		{
		}

		/// <summary>
		/// Private counterpart to Deactivate. DisableAutoDisengage is the flag that governs
		/// automatic disengagement.
		/// </summary>
		private void AutoDeactivate()
        {
        }

        private void ResetControllers()
        {
        }

		/// <summary>
		/// Applies a saved AutopilotState onto this instance.
		/// </summary>
		public void RestoreState(AutopilotState state)
        {
        }

        public void Dispose()
        {
        }

		/// <summary>
		/// Private to the autopilot, and used only for the two approach channels.
		/// </summary>
		enum AutolandState{
			Capturing,
			Captured
		}
    }
}
