using Microsoft.Xna.Framework;
using NewtonsoftJson = Newtonsoft.Json;

using Alvatec.Framework;
using Alvatec.Physics;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A piston engine with mixture, propeller and throttle levers, two magnetos, an electric fuel
	/// pump, an alternator and a starter.
	/// </summary>
	public class PistonEngine : Engine, IAircraftPistonEngine
	{
		#region Protected Fields
		/// <summary>
		/// The wash dimensions are stored squared so that they can be compared against squared
		/// distances.
		/// </summary>
		protected float washLengthSquared;
		protected float washRadiusSquared;
		#endregion

		#region Private Fields
		private bool _isAutoStart;

		/// <summary>
		/// The lever positions and magneto states are public fields, so outside code can write them
		/// directly.
		/// </summary>
		public float _mixtureLeverPosition;
		public float _propellerLeverPosition;
		public bool _leftMag;
		public bool _rightMag;
		/// <summary>
		/// Gauge values are held as FloatInterpolator, so the shown reading can move toward a
		/// target value instead of jumping to it.
		/// </summary>
		private FloatInterpolator _egt;
		private FloatInterpolator _vacuum;
		public float _throttleLeverPosition;
		private FloatInterpolator _rpm;
		private FloatInterpolator _oilTemperature;
		private FloatInterpolator _oilPressure;
		private FloatInterpolator _fuelFlow;
		protected TableInterpolator powerInterpolator;
		protected TableInterpolator velocityToMaxRPMInterpolator;
		private GenericElectricalSwitch _fuelPumpSwitch;
		private GenericElectricalSwitch _alternatorSwitch;
		private GenericElectricalSwitch _starterSwitch;

		private bool hasReverseThrust;
		private float targetRadsPerSecond;
		/// <summary>
		/// startMillis and stopMillis hold the timing of the start and stop sequences.
		/// </summary>
		private float startMillis;
		private float stopMillis;
		private EngineState engineState;
		private float compressorTemperatureTuning;
		private float systemPressureTuning;
		private float fuelBurnTuning;
		private float compressorTemperature;
		protected float efficiencyFactor;
		/// <summary>
		/// A delayed copy of the throttle position. The engine follows this value rather than the
		/// raw lever.
		/// </summary>
		private float laggedThrottle;
		private float targetN1;
		private float targetN2;
		private float targetRPM;
		private int _engineIndex;
		private Force[] _forces;
		/// <summary>
		/// Each engine owns its own fuel pump, alternator and starter.
		/// </summary>
		private FuelPump fuelPump;
		private Alternator alternator;
		private Starter starter;
		#endregion

		/// <summary>
		/// Below this true airspeed (m/s) the propeller gives its static thrust; above it the
		/// thrust falls as the power is spread over more speed.
		/// </summary>
		private const float StaticThrustSpeed = 35;

		public PistonEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			MaxRPM = 2700;
			IdleRPM = 700;
			// By RPM, the share of full power; by true airspeed (m/s), the share of the maximum RPM a
			// fixed pitch propeller lets the engine reach.
			powerInterpolator = new TableInterpolator(new float[] { 0, 700, 2000, 2700 }, new float[] { 0, 0.05f, 0.65f, 1f });
			velocityToMaxRPMInterpolator = new TableInterpolator(new float[] { 0, 60 }, new float[] { 0.9f, 1f });
			_mixtureLeverPosition = _propellerLeverPosition = 1;
			_leftMag = _rightMag = true;
			_rpm = new FloatInterpolator(0, 1000);
			_fuelFlow = new FloatInterpolator(0, 50);
			efficiencyFactor = fuelBurnTuning = 1;
			washRadiusSquared = 1.2f * 1.2f;
			washLengthSquared = 10 * 10;
			_starterSwitch = Connect(starter = new Starter(aircraftSystems));
			_fuelPumpSwitch = Connect(fuelPump = new FuelPump(aircraftSystems));
			_alternatorSwitch = Connect(alternator = new Alternator(aircraftSystems, this));
			_alternatorSwitch.IsSwitchOn = true;
		}

		/// <summary>
		/// The electric fuel pump's switch; the engine needs the pump to start.
		/// </summary>
		public bool FuelPumpOn
		{
			get { return _fuelPumpSwitch.IsSwitchOn; }
			set { _fuelPumpSwitch.IsSwitchOn = value; }
		}

		public EngineState State { get { return engineState; } }

		public float ThrottleLeverPosition
		{
			get { return _throttleLeverPosition; }
			set { _throttleLeverPosition = MathHelper.Clamp(value, 0, 1); }
		}

		public float Thrust { get; private set; }

		public float Power { get; private set; }

		public float FuelFlow { get { return _fuelFlow.Value; } }

		/// <summary>
		/// How much faster (m/s) the propeller blows the air over what lies in its wash.
		/// </summary>
		public float WashSpeed { get; private set; }

		/// <summary>
		/// Whether a point (aircraft axes) lies in the propeller's wash, a cylinder behind it.
		/// </summary>
		public bool IsInWash(Vector3 position)
		{
			var offset = position - Definition.Position;
			return offset.Z > 0 && offset.Z * offset.Z < washLengthSquared && offset.X * offset.X + offset.Y * offset.Y < washRadiusSquared;
		}

		/// <summary>
		/// The starter turns the engine over to idle while power reaches it; with a magneto on and
		/// the fuel pump feeding it the engine then runs.
		/// </summary>
		public void Start()
		{
			if (engineState == EngineState.Off) engineState = EngineState.Starting;
		}

		public void Stop()
		{
			engineState = EngineState.Off;
		}

		public void AutoStart()
		{
			_leftMag = _rightMag = true;
			engineState = EngineState.Running;
			_rpm.Value = IdleRPM;
		}

		public override void Update(float dt)
		{
			var state = AircraftSystems.Aircraft.State;
			bool firing = (_leftMag || _rightMag) && _mixtureLeverPosition > 0 && (engineState == EngineState.Running || fuelPump.IsOn);
			if (engineState == EngineState.Starting && RPM >= IdleRPM * 0.9f) engineState = firing ? EngineState.Running : EngineState.Off;
			_starterSwitch.IsSwitchOn = engineState == EngineState.Starting;
			if (engineState == EngineState.Running && !firing) engineState = EngineState.Off;

			// The engine follows the lever with a lag; the RPM winds toward what the power and the
			// propeller allow.
			laggedThrottle += (_throttleLeverPosition - laggedThrottle) * System.Math.Min(1, dt * 2);
			targetRPM = engineState == EngineState.Running ? IdleRPM + (MaxRPM * velocityToMaxRPMInterpolator.GetY(state.TrueAirspeed) - IdleRPM) * laggedThrottle
				: engineState == EngineState.Starting && starter.IsOn ? IdleRPM : 0;
			_rpm.Target = targetRPM;
			RPM = _rpm.Update(dt);

			float share = engineState == EngineState.Running ? powerInterpolator.GetY(RPM) * AircraftSystems.Aircraft.Atmosphere.HorsePower * efficiencyFactor : 0;
			_fuelFlow.Target = Definition.MaxThrustFuelBurn * share * _mixtureLeverPosition * fuelBurnTuning;
			_fuelFlow.Update(dt);
			Thrust = Definition.MaxThrust * share * StaticThrustSpeed / System.Math.Max(state.TrueAirspeed, StaticThrustSpeed);
			Power = Thrust * System.Math.Max(state.TrueAirspeed, StaticThrustSpeed) / 0.8f / 745.7f;
			var density = AircraftSystems.Aircraft.Atmosphere.AirDensity;
			// At the propeller the air goes half as much faster as it will far behind it.
			WashSpeed = ((float)System.Math.Sqrt(state.TrueAirspeed * state.TrueAirspeed + 2 * Thrust / (density * MathHelper.Pi * washRadiusSquared)) - state.TrueAirspeed) / 2;

			if (share > 0 && !BurnFuel(_fuelFlow.Value * dt / 3600))
			{
				Stop();
				return;
			}
			ApplyThrust(Thrust);
		}
	}
}
