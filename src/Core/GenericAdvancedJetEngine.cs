using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines a mathematical jet engine model, designed to provide a high-level fidelity
	/// user and AI aircraft support.
	/// </summary>
	public class GenericAdvancedJetEngine : GenericJetEngine
	{
		/// <summary>
		/// A high bypass fan: its thrust falls faster with airspeed than a plain jet's.
		/// </summary>
		public GenericAdvancedJetEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			velocityToMaxThrustInterpolator = new TableInterpolator(new float[] { 0, 100, 250 }, new float[] { 1f, 0.7f, 0.55f });
		}
	}
}
