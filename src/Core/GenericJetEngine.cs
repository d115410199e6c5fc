using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines a mathematical jet engine model, designed to provide a high-level fidelity
	/// user and AI aircraft support.
	/// </summary>
	public class GenericJetEngine : JetEngine
	{
		/// <summary>
		/// Maximum thrust, and the fuel burn at that thrust, for this engine model.
		/// </summary>
		private double maxThrust;
		/// <summary>
		/// The fuel burn when the engine runs at maxThrust.
		/// </summary>
		private double maxThrustFuelBurn;

		public GenericJetEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			maxThrust = definition.MaxThrust;
			maxThrustFuelBurn = definition.MaxThrustFuelBurn;
		}
	}
}
