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
		/// Gauge values are held as ValueInterpolator, so the shown reading can move toward a
		/// target value instead of jumping to it.
		/// </summary>
		private ValueInterpolator _egt;
		private ValueInterpolator _vacuum;
		public float _throttleLeverPosition;
		private ValueInterpolator _rpm;
		private ValueInterpolator _oilTemperature;
		private ValueInterpolator _oilPressure;
		private ValueInterpolator _fuelFlow;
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
		private float efficiencyFactor;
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
	}
}
