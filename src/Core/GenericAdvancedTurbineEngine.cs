using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines a mathematical turbine engine model, designed to provide a high-level fidelity
	/// user and AI aircraft support.
	/// </summary>
	public class GenericAdvancedTurbineEngine : GenericJetEngine
	{
		/// <summary>
		/// A turbine turning a propeller: its thrust falls with airspeed as a propeller's does.
		/// </summary>
		public GenericAdvancedTurbineEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			velocityToMaxThrustInterpolator = new TableInterpolator(new float[] { 0, 50, 100, 150 }, new float[] { 1f, 0.75f, 0.5f, 0.38f });
		}
	}
}
