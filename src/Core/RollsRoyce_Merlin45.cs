using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// The mathematical model for the Rolls Royce Merlin 45 engine.
	/// </summary>
	public class RollsRoyce_Merlin45 : PistonEngine
	{
		public RollsRoyce_Merlin45(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
			MaxRPM = 3000;
			IdleRPM = 600;
			washRadiusSquared = 1.6f * 1.6f;
			powerInterpolator = new TableInterpolator(new float[] { 0, 600, 2000, 2650, 3000 }, new float[] { 0, 0.04f, 0.5f, 0.85f, 1f });
		}
	}
}
