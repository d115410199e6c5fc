namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a TCAS sub system.
	/// </summary>
	/// <devnote>
	/// For reference, see:
	/// http://en.wikipedia.org/wiki/Traffic_collision_avoidance_system
	/// </devnote>
	public class TCAS : ElectricalPoweredSubSystem
	{
		/// <summary>
		/// A timer used by the collision-avoidance unit.
		/// </summary>
		private float tcasTimeout;

		public TCAS(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
		}
	}
}
