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
	}
}
