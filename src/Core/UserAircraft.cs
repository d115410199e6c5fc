using System;
using System.Collections.Generic;

using BEPUphysics;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionTests;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.Physics;
using Alvatec.Physics.BEPU;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.ATC;
namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// UserAircraft represents the instance of on aircraft (at most one) that a user can control in the
	/// simulator. This aircraft is fully simulated with realistic flight dynamics as well as animation and
	/// special-effects processing.
	/// </summary>
	public class UserAircraft : AircraftBase, IUserAircraft
	{
		/// <summary>
		/// In a live session: whether the user flies the aircraft, and whether it follows the data
		/// link instead.
		/// </summary>
		public bool Used { get; set; }
		public bool IsDataLink { get; set; }

	    #region Public Events

	    /// <summary>
	    /// Raised when the aircraft touches down. Crashed is raised separately when the aircraft
	    /// crashes.
	    /// </summary>
	    public event EventHandler AircraftLanded;
        public event EventHandler Crashed;
        public event EventHandler AircraftPositionReset;
        
	    #endregion

	    #region Protected Fields

	    /// <summary>
	    /// A FIFO of saved states, so the oldest snapshot is dequeued first when rewinding or
	    /// trimming.
	    /// </summary>
	    protected Queue<SavedAircraftState> _aircraftStates;
	    
        #endregion
	    
	    #region Private Fields
	    
        private bool isBraking;
        /// <summary>
        /// The time since the last landing. It can be used to space out repeated landing events.
        /// </summary>
        private float timeSinceLastLanding;
        private float currentSteeringPercentage;
        private Terrain terrainCollidable;
        /// <summary>
        /// The height samples for the terrain collidable. The sampling resolution and sample count
        /// fix the dimensions of this array.
        /// </summary>
        private float[,] terrainShapeHeights;
        private uint terrainCollidableSamplingResolution;
        private uint terrainCollidableSampleCount;
        private uint terrainCollidableSize;
        private float recordTime;

        /// <summary>
        /// A single static instance, because at most one user aircraft exists at a time.
        /// </summary>
        private static UserAircraft _instance;
        
        private IAircraftPhysics _physics;
        private Wing[] _wings;
        private float _fuselageDrag;
        private bool _isCrashed;
        private bool _enablePhysicsRendering;
        private bool _visible;
        private bool _useCrashCam;
        /// <summary>
        /// Simulator data held as text.
        /// </summary>
        private String _simulatorDataString;
        private bool _userControlled;
        private bool _disableAllDrag;
        private float[] initialMasses;
        
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAircraft"/> class.
        /// </summary>
        public UserAircraft()
		{
			_instance = this;
			_aircraftStates = new Queue<SavedAircraftState>();
			State = new AircraftState();
		}

        /// <summary>
        /// userControlled tells whether the user flies this aircraft rather than it being driven
        /// without user input.
        /// </summary>
        public UserAircraft(bool userControlled)
            : this()
        {
            _userControlled = userControlled;
        }
		#endregion

		#region Properties

		public AircraftDataModel DataModel { get; private set; }

		public IAircraftPhysics Physics { get { return _physics; } }

		public Atmosphere Atmosphere { get; private set; }

		public GenericAircraftSystems Systems { get; private set; }

		public ControlSurfaceManager ControlSurfaceManager { get; private set; }

		public Wing[] Wings { get { return _wings; } }

		/// <summary>
		/// The moving parts, from the aircraft's animation definitions, as the renderer shows them.
		/// </summary>
		public List<AircraftAnimation> Animations { get; private set; }

		public bool IsCrashed { get { return _isCrashed; } }

		/// <summary>
		/// The controls the user flies with: roll, pitch and yaw move the control surfaces, the
		/// throttle the engines, and yaw the nose wheel on the ground.
		/// </summary>
		public FlightCommands FlightCommands
		{
			get { return ControlSurfaceManager.FlightCommands; }
			set { ControlSurfaceManager.FlightCommands = value; Systems.Autopilot.FlightCommands = value; }
		}

		/// <summary>
		/// The speed of the propeller wash (m/s) over the wing sections that lie in it.
		/// </summary>
		public float PropWashSpeed { get; private set; }

		public bool IsBraking
		{
			get { return isBraking; }
			set
			{
				isBraking = value;
				_physics.ApplyBrakes(value);
			}
		}

		/// <summary>
		/// Raising the gear takes the wheels away; only an aircraft with retractable gear can, and
		/// not on the ground.
		/// </summary>
		public GearState GearState
		{
			get { return State.GearState; }
			set
			{
				if (value == State.GearState || !Configuration.HasRetractibleGear || (value == GearState.Up && _physics.IsOnGround)) return;
				State.GearState = value;
				if (value == GearState.Up) _physics.GearUp();
				else _physics.GearDown();
			}
		}

		#endregion

		#region Load and destroy

		/// <summary>
		/// Builds the aircraft from its data: its body and wheels in the physics engine, its control
		/// surfaces, its systems (the set its configuration names) and its wings.
		/// </summary>
		public void Create(AircraftDataModel model, IAircraftPhysicsEngine physicsEngine, Atmosphere atmosphere)
		{
			DataModel = model;
			Configuration = model.Configuration;
			initialMasses = Array.ConvertAll(Configuration.WeightPointDefinitions, w => w.Mass);
			Atmosphere = atmosphere;

			var physics = new AircraftPhysics((BEPUPhysicsEngine)physicsEngine);
			physics.Crashed += Physics_Crashed;
			physics.Create(null, Configuration);
			_physics = physics;

			ControlSurfaceManager = new ControlSurfaceManager(this);
			switch (Configuration.AircraftSystemsType)
			{
				case "G1000": Systems = new G1000AircraftSystems(Configuration, this); break;
				case "GenericJet": Systems = new GenericJetAircraftSystems(Configuration, this); break;
				default: Systems = new GenericAircraftSystems(Configuration, this); break;
			}

			Animations = new List<AircraftAnimation>();
			foreach (var definition in Configuration.AnimationDefinitions ?? new AnimationDefinitions[0])
				Animations.Add(new AircraftAnimation { Definition = definition });

			_wings = Array.ConvertAll(Configuration.WingDefinitions, d => new Wing(d, this));
			foreach (var wing in _wings)
			{
				wing.CreateSubdivisions();
				// The sections behind a propeller fly in its wash.
				foreach (var section in wing.Sections)
					if (Array.Exists(Systems.Engines, e => e is PistonEngine && ((PistonEngine)e).IsInWash(section.Position)))
						section.PropWashFactor = 1;
			}
		}

		private void Physics_Crashed(object sender, EventArgs e)
		{
			if (_isCrashed) return;
			_isCrashed = true;
			State.IsCrashed = true;
			Crashed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The aircraft leaves its loading as it found it: the fuel it burnt goes back.
		/// </summary>
		public void Destroy()
		{
			PushbackSystem.StopPushback();
			Systems.Dispose();
			foreach (var wing in _wings)
				wing.Dispose();
			_physics.Crashed -= Physics_Crashed;
			_physics.Destroy();
			for (int i = 0; i < initialMasses.Length; i++)
				Configuration.WeightPointDefinitions[i].Mass = initialMasses[i];
			if (_instance == this) _instance = null;
		}

		#endregion

		#region Simulation

		/// <summary>
		/// Before the physics step: the controls, the systems and engines (which push their thrust),
		/// and the lift and drag of every wing section and of the fuselage.
		/// </summary>
		public void Update(float dt)
		{
			var commands = FlightCommands;
			if (_userControlled && commands != null)
			{
				foreach (var engine in Systems.Engines)
					engine.ThrottleLeverPosition = commands.ThrottleAxis.Value;
				currentSteeringPercentage = commands.YawAxis.Value * 100;
				_physics.SetSteeringAngle(currentSteeringPercentage);
			}
			ControlSurfaceManager.Update(dt);
			Systems.Update(dt);
			PushbackSystem.Update(dt);
			UpdateSpoilers(dt);
			foreach (var animation in Animations)
				UpdateAnimation(animation, dt);

			PropWashSpeed = 0;
			foreach (var engine in Systems.Engines)
				if (engine is PistonEngine) PropWashSpeed = Math.Max(PropWashSpeed, ((PistonEngine)engine).WashSpeed);

			var transform = _physics.Transform;
			var inverse = Matrix.Invert(transform);
			var position = transform.Translation;
			var wind = Vector3.Zero;
			Atmosphere.GetWind(ref position, ref wind);
			foreach (var wing in _wings)
			{
				wing.Update(dt, ref inverse, ref wind);
				wing.ApplyForces();
			}

			// The fuselage, and the gear while it is down, drag along the airflow at the origin.
			var origin = Vector3.Zero;
			Vector3 velocity;
			_physics.GetLocalPointVelocity(ref origin, out velocity);
			var airflow = velocity - Vector3.TransformNormal(wind, inverse);
			var dragArea = Configuration.FuselageDragCoeficient + (State.GearState == GearState.Down ? Configuration.LandingGearDragCoeficient : 0);
			var drag = -airflow * airflow.Length() * (float)(0.5 * Atmosphere.AirDensity * dragArea);
			_fuselageDrag = drag.Length();
			_physics.AddLocalForceAtLocalPosition(ref drag, ref origin);
		}

		/// <summary>
		/// Spoilers come out when commanded, or when armed once the wheels touch; the wing
		/// sections that carry them (those of the flaps, ahead of which they sit) lose lift and
		/// gain drag as they open, over a second.
		/// </summary>
		private void UpdateSpoilers(float dt)
		{
			var state = State;
			state.SpoilersPosition = state.SpoilersCommandState == SpoilerCommandState.Extended || state.SpoilersCommandState == SpoilerCommandState.Armed && state.IsOnGround
				? SpoilersPosition.Extended : SpoilersPosition.Retracted;
			spoilersTravel += MathHelper.Clamp((state.SpoilersPosition == SpoilersPosition.Extended ? 1 : 0) - spoilersTravel, -dt, dt);
			if (Configuration.SpoilerType == SpoilerType.None) return;
			foreach (var wing in _wings)
				foreach (var section in wing.Sections)
					if (section.ControlSurfaceType == eSections.Flaps || section.ControlSurfaceType == eSections.Spoiler)
					{
						section.LiftScale = 1 - 0.6f * spoilersTravel;
						section.DragScale = 1 + 6 * spoilersTravel;
					}
		}

		private float spoilersTravel;

		/// <summary>
		/// Each animation moves toward where its part stands: a control surface's share of its
		/// deflection, the flaps' of their travel, spoilers, gear and reversers out or in, and a
		/// throttle's lever.
		/// </summary>
		private void UpdateAnimation(AircraftAnimation animation, float dt)
		{
			var bundle = animation.Animation;
			var type = animation.Definition.AnimationType;
			var surface = type == AnimationType.LeftAileron || type == AnimationType.RightAileron ? eSections.Aileron
				: type == AnimationType.Elevator ? eSections.Elevator : type == AnimationType.Rudder ? eSections.Rudder
				: type == AnimationType.LeftFlap || type == AnimationType.RightFlap ? eSections.Flaps : eSections.None;
			if (surface != eSections.None)
			{
				var controlSurface = ControlSurfaceManager.GetControlSurface(surface);
				bundle.Target = controlSurface != null ? controlSurface.AileronAnglePercent : 0;
			}
			else if (type == AnimationType.Spoilers)
				bundle.Target = spoilersTravel;
			else if (type == AnimationType.LandingGear)
				bundle.Target = GearState == GearState.Down ? 1 : 0;
			else if (type == AnimationType.Reverse)
				bundle.Target = State.ReverseThrustState ? 1 : 0;
			else if (type >= AnimationType.Throttle1 && type <= AnimationType.Throttle4 && type - AnimationType.Throttle1 < Systems.Engines.Length)
				bundle.Target = Systems.Engines[type - AnimationType.Throttle1].ThrottleLeverPosition;
			bundle.Update(dt);
		}

		/// <summary>
		/// After the physics step: the state read by the instruments, and the landed and crashed
		/// events.
		/// </summary>
		public void UpdateAircraftState(float dt)
		{
			var state = State;
			var transform = _physics.Transform;
			var origin = Vector3.Zero;
			Vector3 localVelocity;
			_physics.GetLocalPointVelocity(ref origin, out localVelocity);
			var velocity = Vector3.TransformNormal(localVelocity, transform);
			var position = transform.Translation;
			var wind = Vector3.Zero;
			Atmosphere.GetWind(ref position, ref wind);

			// Load factor and side force: the acceleration less gravity, along the aircraft's up
			// and right axes, in g.
			var acceleration = dt > 0 ? (velocity - state.WorldVelocityVector) / dt : Vector3.Zero;
			var felt = (acceleration - Gravity) / -Gravity.Y;
			state.Acceleration = acceleration;
			state.GForce = Vector3.Dot(felt, transform.Up);
			state.SideForce = Vector3.Dot(felt, transform.Right);

			state.Transformation = transform;
			state.Position = position;
			state.WorldVelocityVector = velocity;
			state.Velocity = velocity.Length();
			state.TrueAirspeedVector = velocity - wind;
			state.TrueAirspeed = state.TrueAirspeedVector.Length();
			state.IndicatedAirspeed = state.TrueAirspeed * (float)Math.Sqrt(Atmosphere.AirDensity / Atmosphere.SeaLevelAirDensity);
			state.IndicatedAirspeedKts = state.IndicatedAirspeed * MetersPerSecondToKnots;
			state.MaxIndicatedAirspeedKts = Math.Max(state.MaxIndicatedAirspeedKts, state.IndicatedAirspeedKts);
			state.IsOverSpeeding = DataModel.VMO > 0 && state.IndicatedAirspeedKts > DataModel.VMO;
			state.MachNumber = state.TrueAirspeed / Atmosphere.SpeedOfSound;
			state.VerticalSpeed = velocity.Y;
			state.GroundSpeed = new Vector2(velocity.X, velocity.Z).Length();
			state.GroundSpeedKts = state.GroundSpeed * MetersPerSecondToKnots;

			// Headings count clockwise from north (-Z) toward east (+X).
			var forward = transform.Forward;
			state.HeadingTrue = Heading(forward.X, forward.Z);
			state.HeadingMagnetic = Heading(forward.X, forward.Z) - state.MagneticDeviation;
			state.CourseTrue = state.GroundSpeed > 0.5f ? Heading(velocity.X, velocity.Z) : state.HeadingTrue;
			state.Pitch = MathHelper.ToDegrees((float)Math.Asin(MathHelper.Clamp(forward.Y, -1, 1)));
			state.Bank = MathHelper.ToDegrees((float)Math.Atan2(-transform.Right.Y, transform.Up.Y));

			// Above the ground when the wheels rest on it, the origin is ResetAltitudeOffset high.
			state.AltitudeMSL = position.Y;
			state.AltitudeAGL = position.Y - GroundElevation - Configuration.ResetAltitudeOffset;
			Atmosphere.Altitude = position.Y;

			float stall = 0;
			foreach (var wing in _wings)
				foreach (var section in wing.Sections)
					if (section.ControlSurfaceType != eSections.Elevator && section.ControlSurfaceType != eSections.Rudder)
						stall = Math.Max(stall, section.Airfoil.StallProximity);
			state.StallProximity = stall;

			float weight = 0;
			foreach (var point in Configuration.WeightPointDefinitions)
				weight += point.Mass;
			state.Weight = weight;
			state.WeightPercentage = Configuration.MaxTakeoffWeight > 0 ? weight / Configuration.MaxTakeoffWeight * 100 : 0;
			state.IsOverTakeoffWeight = Configuration.MaxTakeoffWeight > 0 && weight > Configuration.MaxTakeoffWeight;
			state.IsOverLandingWeight = Configuration.MaxLandingWeight > 0 && weight > Configuration.MaxLandingWeight;
			state.IsBraking = isBraking;

			// A touchdown after at least two seconds since the last one is a landing.
			bool onGround = _physics.IsOnGround;
			timeSinceLastLanding += dt;
			if (onGround && !state.IsOnGround && timeSinceLastLanding > 2)
			{
				state.IsLanded = true;
				AircraftLanded?.Invoke(this, EventArgs.Empty);
			}
			if (onGround) timeSinceLastLanding = 0;
			else state.IsLanded = false;
			state.IsOnGround = onGround;

			// Every second the state is kept, for a return to 15 seconds ago.
			recordTime += dt;
			if (recordTime >= 1)
			{
				recordTime -= 1;
				_aircraftStates.Enqueue(SaveState());
				if (_aircraftStates.Count > 16) _aircraftStates.Dequeue();
			}
		}

		private static float Heading(float east, float south)
		{
			return (MathHelper.ToDegrees((float)Math.Atan2(east, -south)) + 360) % 360;
		}

		#endregion

		#region AircraftPositioning

		public static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);

		private const float MetersPerSecondToKnots = 1.943844f;

		/// <summary>
		/// The height of the ground under the aircraft (no scenery yet: the ground is level).
		/// </summary>
		public float GroundElevation { get; set; }

		/// <summary>
		/// Puts the aircraft at a place (its altitude above the ground, 0 standing on its wheels),
		/// level, facing the heading (degrees from north) and moving forward at the speed (m/s).
		/// </summary>
		public void ResetPosition(Vector3 position, float heading, float speed)
		{
			position.Y += GroundElevation + Configuration.ResetAltitudeOffset;
			var at = position + new Vector3((float)Math.Sin(MathHelper.ToRadians(heading)), 0, -(float)Math.Cos(MathHelper.ToRadians(heading)));
			_physics.ResetPosition(position, at, speed);
			State.WorldVelocityVector = Vector3.Normalize(at - position) * speed;
			State.IsOnGround = false;
			timeSinceLastLanding = 0;
			_aircraftStates.Clear();
			AircraftPositionReset?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Restores the aircraft to a state from about 15 seconds earlier, taken from
		/// _aircraftStates.
		/// </summary>
		public void Reset15SecondsAgo()
		{
			if (_aircraftStates.Count == 0) return;
			RestoreState(_aircraftStates.Dequeue());
			_aircraftStates.Clear();
		}

		/// <summary>
		/// The aircraft as it is now: where, how fast and how it turns, its controls, and the weather.
		/// </summary>
		public SavedAircraftState SaveState()
		{
			var commands = FlightCommands;
			return new SavedAircraftState
			{
				Location = State.Location, Heading = State.HeadingTrue, BankAngle = State.Bank, Pitch = State.Pitch,
				Altitude = State.AltitudeMSL, GroundSpeed = State.GroundSpeed, Transformation = _physics.Transform,
				VelocityVector = _physics.LinearVelocity, AngularVelocity = _physics.AngularVelocity,
				Throttle = commands == null ? 0 : commands.ThrottleAxis.Value, FlapsIndex = FlapsIndex, IsBraking = isBraking,
				GearState = State.GearState, SpoilersState = State.SpoilersCommandState, WeatherState = WeatherState.Capture(Atmosphere),
			};
		}

		/// <summary>
		/// Puts the aircraft back in a saved state; the throttle stays where it was put, as the
		/// throttle slider leaves it.
		/// </summary>
		public void RestoreState(SavedAircraftState saved)
		{
			_physics.ResetPosition(saved.Transformation, saved.VelocityVector, saved.AngularVelocity);
			State.Position = saved.Transformation.Translation;
			State.WorldVelocityVector = saved.VelocityVector;
			FlapsIndex = saved.FlapsIndex;
			GearState = saved.GearState;
			IsBraking = saved.IsBraking;
			State.SpoilersCommandState = saved.SpoilersState;
			var throttle = FlightCommands == null ? null : FlightCommands.ThrottleAxis;
			if (throttle != null && throttle.Override) throttle.OverrideValue = saved.Throttle;
			else if (throttle != null) throttle.AdditionalValue = saved.Throttle - throttle.AxisValue;
			saved.WeatherState.Restore(Atmosphere);
		}
		#endregion
	}
}
