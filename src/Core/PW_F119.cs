using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// The mathematical model for the Pratt &amp; Whitney F119 engine.
	/// </summary>
	public class PW_F119 : GenericFighterJetEngine
	{
		/// <summary>
		/// Tells which side this engine is mounted on, for aircraft with two engines.
		/// </summary>
		private bool isLeft;

		public PW_F119(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			isLeft = definition.Position.X < 0;
		}
	}
}
