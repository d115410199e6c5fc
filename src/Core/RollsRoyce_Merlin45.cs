using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// The mathematical model for the Rolls Royce Merlin 45 engine.
	/// </summary>
	public class RollsRoyce_Merlin45 : PistonEngine
	{
	}
}
