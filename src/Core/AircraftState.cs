/*
 * Holds a snapshot of one aircraft's flight, instrument, light, weight, gear and display values
 * for other code to write and read. Nearly every member is a plain backing field or auto-property,
 * and setting one never updates a related one. So IndicatedAirspeed and IndicatedAirspeedKts, or
 * GroundSpeed and GroundSpeedKts, must each be written by whoever fills the state. StallProximity
 * is the one setter that derives values, keeping StallWarning and Stalling in step with it.
 * WheelState carries per-wheel values in WheelsStates.
 */
using Microsoft.Xna.Framework;
using ProtoBuf;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.SceneryFeatures;

namespace Alvatec.InfiniteRunway.Core

{
	public class AircraftState
	{
		/// <summary>
		/// These are public fields, not properties like the rest of the class, and they start at 0.
		/// </summary>
		public float SteeringAngle;
		public float DistanceFromCamera;

		/// <summary>
		/// Each backing field keeps its type's default until set: 0 for numbers and the enum
		/// fields, false for flags, and null for the Airport, the Runway and the WheelState array.
		/// </summary>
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
		private WheelState[] wheelsStates;
		private bool isAutopilotOn;
		private bool isBraking;
		private bool isOutOfRegionBounds;
		private bool isOverSpeeding;

		public AircraftState ()
		{
		}

		/// <summary>
		/// Height above ground and height above mean sea level are separate values, and neither
		/// setter computes one from the other.
		/// </summary>
		public float AltitudeAGL {
            get { return altitudeAGL; }
            set
            {
                altitudeAGL = value;
            }
		}
		
		public float AltitudeMSL {
            get { return altitudeMSL; }
            set
            {
                altitudeMSL = value;
            }
		}
		
		/// <summary>
		/// The value is stored as given, and IndicatedAirspeed below is independent of it, since no
		/// conversion between the two happens here.
		/// </summary>
		public float IndicatedAirspeedKts {
            get { return indicatedAirspeedKts; }
            set
            {
                indicatedAirspeedKts = value;
            }
		}

		public float IndicatedAirspeed {
            get { return indicatedAirspeed; }
            set
            {
                indicatedAirspeed = value;
            }
		}

		public float VerticalSpeed {
            get { return verticalSpeed; }
            set
            {
                verticalSpeed = value;
            }
		}

		public float GroundSpeed {
            get { return groundSpeed; }
            set
            {
                groundSpeed = value;
            }
		}
		

		/// <summary>
		/// Nothing in this class compares the airspeed against this limit, and IsOverSpeeding is
		/// set separately.
		/// </summary>
		public float MaxIndicatedAirspeedKts {
            get { return maxIndicatedAirspeedKts; }
            set
            {
                maxIndicatedAirspeedKts = value;
            }
		}
		
		public float GroundSpeedKts {
            get { return groundSpeedKts; }
            set
            {
                groundSpeedKts = value;
            }
		}
		
		public float HeadingTrue {
            get { return headingTrue; }
            set
            {
                headingTrue = value;
            }
		}

		public float CourseTrue {
            get { return courseTrue; }
            set
            {
                courseTrue = value;
            }
		}
		
		public float HeadingMagnetic {
            get { return headingMagnetic; }
            set
            {
                headingMagnetic = value;
            }
		}
		
		public bool IsOnGround {
            get { return isOnGround; }
            set
            {
                isOnGround = value;
            }
		}

		public bool IsLanded {
            get { return isLanded; }
            set
            {
                isLanded = value;
            }
		}
		
		public GearState GearState {
            get { return gearState; }
            set
            {
                gearState = value;
            }
		}
		
		/// <summary>
		/// This auto-property starts at Vector3.Zero.
		/// </summary>
		public Vector3 Position {
            get; set;
		}
		
		public float Bank {
            get { return bank; }
            set
            {
                bank = value;
            }
		}
		
		public float Pitch {
            get { return pitch; }
            set
            {
                pitch = value;
            }
		}
		
		public float MachNumber {
            get { return machNumber; }
            set
            {
                machNumber = value;
            }
		}

		public bool BeaconLights {
            get { return beaconLights; }
            set
            {
                beaconLights = value;
            }
		}
		
		public bool LandingLights {
            get { return landingLights; }
            set
            {
                landingLights = value;
            }
		}
		
		public bool TaxiLights {
            get { return taxiLights; }
            set
            {
                taxiLights = value;
            }
		}
		
		public bool NavLights {
            get { return navLights; }
            set
            {
                navLights = value;
            }
		}
		
		public bool StrobeLights {
            get { return strobeLights; }
            set
            {
                strobeLights = value;
            }
		}
		
		/// <summary>
		/// WorldVelocityVector, TrueAirspeedVector and Acceleration are stored vectors, and the
		/// float speeds TrueAirspeed and Velocity are not derived from them here.
		/// </summary>
		public Vector3 WorldVelocityVector {
            get; set;
		}
		
		public Vector3 TrueAirspeedVector {
            get; set;
		}
		
		public float TrueAirspeed {
            get { return trueAirspeed; }
            set
            {
                trueAirspeed = value;
            }
		}
		
		public float Velocity {
            get { return velocity; }
            set
            {
                velocity = value;
            }
		}
		
		/// <summary>
		/// This starts as the all-zero Matrix that a struct default gives, not Matrix.Identity, so
		/// a value must be written before anything transforms with it.
		/// </summary>
		public Matrix Transformation {
            get; set;
		}
		
		public float MagneticDeviation {
            get { return magneticDeviation; }
            set
            {
                magneticDeviation = value;
            }
		}
		
		/// <summary>
		/// Location is a separate value from Position, and the two are not kept in step here.
		/// </summary>
		public Coordinate Location {
            get; set;
		}
		
		public bool IsCrashed {
            get { return isCrashed; }
            set
            {
                isCrashed = value;
            }
		}
		
		/// <summary>
		/// This may be null until assigned, as may CurrentRunway and WheelsStates.
		/// </summary>
		public Airport NearestAirport {
            get { return nearestAirport; }
            set
            {
                nearestAirport = value;
            }
		}
		
		public float SideForce {
            get { return sideForce; }
            set
            {
                sideForce = value;
            }
		}
		
		public float GForce {
            get { return gForce; }
            set
            {
                gForce = value;
            }
		}
		
		public SpoilerCommandState SpoilersCommandState {
            get { return spoilersCommandState; }
            set
            {
                spoilersCommandState = value;
            }
		}
		
		/// <summary>
		/// The angle of attack of the most loaded wing part over its stall angle: the stall
		/// warning sounds from 0.9, and the wing stalls at 1.
		/// </summary>
		public float StallProximity {
            get { return stallProximity; }
            set
            {
                stallProximity = value;
                // Both flags are recomputed on every write, so a lower value clears them. For
                // example, 0.95 sets StallWarning but not Stalling, 1.0 sets both, 0.5 clears
                // both, and NaN fails both comparisons and clears both.
                StallWarning = value >= 0.9f;
                Stalling = value >= 1;
            }
		}
		
		/// <summary>
		/// Only the StallProximity setter writes these two flags, and they stay false until it is
		/// first assigned.
		/// </summary>
		public bool StallWarning {
			get;
			private set;
		}
		
		public bool Stalling {
			get;
			private set;
		}
		
		public bool ReverseThrustState {
            get { return reverseThrustState; }
            set
            {
                reverseThrustState = value;
            }
		}
		

		/// <summary>
		/// WeightPercentage, Weight and the two over-weight flags are stored independently, and
		/// nothing here checks them against each other.
		/// </summary>
		public float WeightPercentage {
            get { return weightPercentage; }
            set
            {
                weightPercentage = value;
            }
		}
		
		public bool IsOverTakeoffWeight {
            get { return isOverTakeoffWeight; }
            set
            {
                isOverTakeoffWeight = value;
            }
		}
		
		public bool IsOverLandingWeight {
            get { return isOverLandingWeight; }
            set
            {
                isOverLandingWeight = value;
            }
		}

		public float Weight {
            get { return weight; }
            set
            {
                weight = value;
            }
		}
		
		public bool IsPushbackActive {
            get { return isPushbackActive; }
            set
            {
                isPushbackActive = value;
            }
		}
		
		public Vector3 Acceleration {
            get; set;
		}

		public SpoilersPosition SpoilersPosition {
            get { return spoilersPosition; }
            set
            {
                spoilersPosition = value;
            }
		}
		
		/// <summary>
		/// ScreenCoverage, ScreenCoverageCm, ProjectedBoundingRadius and IsVisible are stored as
		/// written, and this class derives nothing from them.
		/// </summary>
		public float ScreenCoverage {
            get { return screenCoverage; }
            set
            {
                screenCoverage = value;
            }
		}
		
		public float ScreenCoverageCm {
            get { return screenCoverageCm; }
            set
            {
                screenCoverageCm = value;
            }
		}
		
		public Runway CurrentRunway {
            get { return currentRunway; }
            set
            {
                currentRunway = value;
            }
		}
		
		public float ProjectedBoundingRadius {
            get { return projectedBoundingRadius; }
            set
            {
                projectedBoundingRadius = value;
            }
		}
		
		public bool IsVisible {
            get { return isVisible; }
            set
            {
                isVisible = value;
            }
		}
		
		/// <summary>
		/// This is null until assigned, so a reader must check it before indexing.
		/// </summary>
		public WheelState[] WheelsStates {
            get { return wheelsStates; }
            set
            {
                wheelsStates = value;
            }
		}

		public bool IsAutopilotOn {
            get { return isAutopilotOn; }
            set
            {
                isAutopilotOn = value;
            }
		}
		
		public bool IsBraking {
            get { return isBraking; }
            set
            {
                isBraking = value;
            }
		}
		
		/// <summary>
		/// IsOutOfRegionBounds and IsOverSpeeding are plain switches here, and no setter reacts to
		/// them.
		/// </summary>
		public bool IsOutOfRegionBounds {
            get { return isOutOfRegionBounds; }
            set
            {
                isOutOfRegionBounds = value;
            }
		}

		public bool IsOverSpeeding {
            get { return isOverSpeeding; }
            set
            {
                isOverSpeeding = value;
            }
		}
	}
	
	/// <summary>
	/// Per-wheel state holding a single skidding flag, which starts false.
	/// </summary>
	public class WheelState
	{
		private bool isSkidding;

		public bool IsSkidding {
            get { return isSkidding; }
            set
            {
                isSkidding = value;
            }
		}
		
		public WheelState ()
		{
		}
	}
}
