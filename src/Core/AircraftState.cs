using Microsoft.Xna.Framework;
using ProtoBuf;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core

{
	/// <summary>
	/// Snapshot of one aircraft's flight, lighting, weight, visibility and wheel state, exposed
	/// through setters.
	/// </summary>
	public class AircraftState
	{
		/// <summary>
		/// No range or unit is checked when this is assigned.
		/// </summary>
		public float SteeringAngle;
		public float DistanceFromCamera;

		private float altitudeAGL;
		private float altitudeMSL;
		private float indicatedAirspeedKts;
		private float indicatedAirspeed;
		private float verticalSpeed;
		private float groundSpeed;
		private float maxIndicatedAirspeedKts;
		private float groundSpeedKts;
		private float headingTrue;
		private float courseTrue;
		private float headingMagnetic;
		private bool isOnGround;
		private bool isLanded;
		private GearState gearState;
		private float bank;
		private float pitch;
		private float machNumber;
		private bool beaconLights;
		private bool landingLights;
		private bool taxiLights;
		private bool navLights;
		private bool strobeLights;
		private float trueAirspeed;
		private float velocity;
		private float magneticDeviation;
		private bool isCrashed;
		private Airport nearestAirport;
		private float sideForce;
		private float gForce;
		private SpoilerCommandState spoilersCommandState;
		private float stallProximity;
		private bool reverseThrustState;
		private float weightPercentage;
		private bool isOverTakeoffWeight;
		private bool isOverLandingWeight;
		private float weight;
		private bool isPushbackActive;
		private SpoilersPosition spoilersPosition;
		private float screenCoverage;
		private float screenCoverageCm;
		private Runway currentRunway;
		private float projectedBoundingRadius;
		private bool isVisible;
		/// <summary>
		/// One WheelState per wheel; the array is kept as assigned and not checked for null.
		/// </summary>
		private WheelState[] wheelsStates;
		private bool isAutopilotOn;
		private bool isBraking;
		private bool isOutOfRegionBounds;
		private bool isOverSpeeding;

		public AircraftState ()
		{
		}

		public float AltitudeAGL {
            set
            {
            }
		}
		
		public float AltitudeMSL {
            set
            {
            }
		}
		
		public float IndicatedAirspeedKts {
            set
            {
            }
		}

		public float IndicatedAirspeed {
            set
            {
            }
		}

		public float VerticalSpeed {
            set
            {
            }
		}

		public float GroundSpeed {
            set
            {
            }
		}
		

		public float MaxIndicatedAirspeedKts {
            set
            {
            }
		}
		
		public float GroundSpeedKts {
            set
            {
            }
		}
		
		public float HeadingTrue {
            set
            {
            }
		}

		public float CourseTrue {
            set
            {
            }
		}
		
		public float HeadingMagnetic {
            set
            {
            }
		}
		
		public bool IsOnGround {
            set
            {
            }
		}

		public bool IsLanded {
            set
            {
            }
		}
		
		public GearState GearState {
            set
            {
            }
		}
		
		public Vector3 Position {
            set
            {
            }
		}
		
		public float Bank {
            set
            {
            }
		}
		
		public float Pitch {
            set
            {
            }
		}
		
		public float MachNumber {
            set
            {
            }
		}

		public bool BeaconLights {
            set
            {
            }
		}
		
		public bool LandingLights {
            set
            {
            }
		}
		
		public bool TaxiLights {
            set
            {
            }
		}
		
		public bool NavLights {
            set
            {
            }
		}
		
		public bool StrobeLights {
            set
            {
            }
		}
		
		public Vector3 WorldVelocityVector {
            set
            {
            }
		}
		
		public Vector3 TrueAirspeedVector {
            set
            {
            }
		}
		
		public float TrueAirspeed {
            set
            {
            }
		}
		
		public float Velocity {
            set
            {
            }
		}
		
		public Matrix Transformation {
            set
            {
            }
		}
		
		public float MagneticDeviation {
            set
            {
            }
		}
		
		public Coordinate Location {
            set
            {
            }
		}
		
		public bool IsCrashed {
            set
            {
            }
		}
		
		public Airport NearestAirport {
            set
            {
            }
		}
		
		public float SideForce {
            set
            {
            }
		}
		
		public float GForce {
            set
            {
            }
		}
		
		public SpoilerCommandState SpoilersCommandState {
            set
            {
            }
		}
		
		public float StallProximity {
            set
            {
            }
		}
		
		/// <summary>
		/// Only this class can set StallWarning; outside code reads it.
		/// </summary>
		public bool StallWarning {
			get;
			private set;
		}
		
		/// <summary>
		/// Only this class can set Stalling; outside code can only read it.
		/// </summary>
		public bool Stalling {
			get;
			private set;
		}
		
		public bool ReverseThrustState {
            set
            {
            }
		}
		

		public float WeightPercentage {
            set
            {
            }
		}
		
		public bool IsOverTakeoffWeight {
            set
            {
            }
		}
		
		public bool IsOverLandingWeight {
            set
            {
            }
		}

		public float Weight {
            set
            {
            }
		}
		
		public bool IsPushbackActive {
            set
            {
            }
		}
		
		public Vector3 Acceleration {
            set
            {
            }
		}

		public SpoilersPosition SpoilersPosition {
            set
            {
            }
		}
		
		public float ScreenCoverage {
            set
            {
            }
		}
		
		public float ScreenCoverageCm {
            set
            {
            }
		}
		
		public Runway CurrentRunway {
            set
            {
            }
		}
		
		public float ProjectedBoundingRadius {
            set
            {
            }
		}
		
		public bool IsVisible {
            set
            {
            }
		}
		
		/// <summary>
		/// The array is kept as given, so a caller that later changes its elements changes this
		/// state too.
		/// </summary>
		public WheelState[] WheelsStates {
            set
            {
            }
		}

		public bool IsAutopilotOn {
            set
            {
            }
		}
		
		public bool IsBraking {
            set
            {
            }
		}
		
		public bool IsOutOfRegionBounds {
            set
            {
            }
		}

		public bool IsOverSpeeding {
            set
            {
            }
		}
	}
	
	/// <summary>
	/// Per-wheel state; only skidding is tracked.
	/// </summary>
	public class WheelState
	{
		private bool isSkidding;

		public bool IsSkidding {
            set
            {
            }
		}
		
		public WheelState ()
		{
		}
	}
}
