using Microsoft.Xna.Framework;
using NewtonsoftJson = Newtonsoft.Json;

using Alvatec.Framework;
using Alvatec.Physics;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A jet engine that adds N1/N2 spool speeds, fuel-flow and oil readings, optional reverse
	/// thrust, and its own alternator and starter to the base engine.
	/// </summary>
	public class JetEngine : Engine, IAircraftJetEngine
	{
		#region Protected Fields
		/// <summary>
		/// Protected so that derived engine models can set the N1 target directly.
		/// </summary>
		protected float targetN1;
		#endregion

		#region Private Fields
		private GenericElectricalSwitch _alternatorSwitch;
		private GenericElectricalSwitch _starterSwitch;
		/// <summary>
		/// Lookup tables that map engine state to fuel burn, power and maximum thrust. Derived
		/// models can replace them because they are protected.
		/// </summary>
		protected TableInterpolator fuelBurnInterpolator;
		protected TableInterpolator powerInterpolator;
		protected TableInterpolator velocityToMaxThrustInterpolator;

		private float targetRPM;
		private float _hydraulicsPressure;
		private float _hydraulicsFluidLevel;
		private float _throttleLeverPosition;
		private float _oilTemperature;
		private float _oilPressure;
		private float _oilLevel;
		private float _fuelFlow;
		private float _fuelPressure;
		private float _fuelValve;
		/// <summary>
		/// This says whether the engine can reverse thrust at all. reverseThrustState holds whether
		/// reverse is currently selected.
		/// </summary>
		private bool hasReverseThrust;
		private bool reverseThrustState;
		private Alternator alternator;
		private Starter starter;
		private int _engineIndex;
		private float _N1;
		private float _N2;
		private Force[] _forces;
		private EngineState _engineState;
		private float compressorTemperatureTuning;
		private float systemPressureTuning;
		/// <summary>
		/// Per-engine tuning factors for compressor temperature, system pressure and fuel burn.
		/// </summary>
		private float fuelBurnTuning;
		#endregion

		/// <summary>
		/// Seconds for N1 to cover most (63 %) of the way to a new setting.
		/// </summary>
		private const float SpoolTime = 1.5f;

		public JetEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			// By N1 (%): the share of the full-thrust fuel burn and of the maximum thrust; by true
			// airspeed (m/s): what is left of the static thrust.
			fuelBurnInterpolator = new TableInterpolator(new float[] { 20, 60, 100 }, new float[] { 0.08f, 0.35f, 1f });
			powerInterpolator = new TableInterpolator(new float[] { 20, 50, 70, 85, 100 }, new float[] { 0.03f, 0.12f, 0.35f, 0.6f, 1f });
			velocityToMaxThrustInterpolator = new TableInterpolator(new float[] { 0, 100, 250 }, new float[] { 1f, 0.8f, 0.72f });
			fuelBurnTuning = compressorTemperatureTuning = systemPressureTuning = 1;
			// Airliners' engines have reversers; a fighter's have none.
			hasReverseThrust = !(this is GenericFighterJetEngine);
			_starterSwitch = Connect(starter = new Starter(aircraftSystems));
			_alternatorSwitch = Connect(alternator = new Alternator(aircraftSystems, this));
			_alternatorSwitch.IsSwitchOn = true;
		}

		public float N1 { get { return _N1; } }

		public float N2 { get { return _N2; } }

		public EngineState State { get { return _engineState; } }

		public float ThrottleLeverPosition
		{
			get { return _throttleLeverPosition; }
			set { _throttleLeverPosition = MathHelper.Clamp(value, 0, 1); }
		}

		public float Thrust { get; protected set; }

		public float FuelFlow { get { return _fuelFlow; } }

		public bool HasReverseThrust { get { return hasReverseThrust; } }

		/// <summary>
		/// Starts the engine: while its starter has power it spools up to idle and runs.
		/// </summary>
		public void Start()
		{
			if (_engineState == EngineState.Off) _engineState = EngineState.Starting;
		}

		public void Stop()
		{
			_engineState = EngineState.Off;
		}

		/// <summary>
		/// The engine runs at idle at once.
		/// </summary>
		public void AutoStart()
		{
			_engineState = EngineState.Running;
			_N1 = Definition.N1ByThrottle.GetY(0);
		}

		public override void Update(float dt)
		{
			// N1 follows the throttle once the engine runs, idle while it starts, and winds down
			// when off; N2 and the RPM follow N1.
			_starterSwitch.IsSwitchOn = _engineState == EngineState.Starting;
			targetN1 = _engineState == EngineState.Off || _engineState == EngineState.Starting && !starter.IsOn ? 0 : Definition.N1ByThrottle.GetY(_engineState == EngineState.Running ? _throttleLeverPosition : 0);
			_N1 += (targetN1 - _N1) * System.Math.Min(1, dt / SpoolTime);
			if (_engineState == EngineState.Starting && targetN1 > 0 && _N1 >= targetN1 * 0.95f) _engineState = EngineState.Running;
			_N2 = Definition.N2ByN1.GetY(_N1);
			RPM = Definition.RPMByN1.GetY(_N1);

			Thrust = 0;
			_fuelFlow = 0;
			if (_engineState != EngineState.Running) return;

			var state = AircraftSystems.Aircraft.State;
			Thrust = Definition.MaxThrust * powerInterpolator.GetY(_N1) * Definition.ThrustByPressureAltitude.GetY(state.AltitudeMSL) * velocityToMaxThrustInterpolator.GetY(state.TrueAirspeed);
			_fuelFlow = Definition.MaxThrustFuelBurn * fuelBurnInterpolator.GetY(_N1) * fuelBurnTuning;
			if (!BurnFuel(_fuelFlow * dt / 3600))
			{
				Stop();
				return;
			}
			// With the reversers deployed the thrust turns forward of the engine.
			reverseThrustState = hasReverseThrust && state.ReverseThrustState;
			ApplyThrust(reverseThrustState ? -Thrust : Thrust);
		}
	}
}
