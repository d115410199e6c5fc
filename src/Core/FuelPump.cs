namespace Alvatec.InfiniteRunway.Core
{
	#region FuelPump
	/// <summary>
	/// Represents a fuel pump for a <see cref="PistonEngine"/>.
	/// </summary>
	public class FuelPump : ElectricalPoweredSubSystem
	{
		#region Private Fields
		/// <summary>
		/// The piston engine that this pump belongs to.
		/// </summary>
		private PistonEngine engine;
		#endregion

		/// <summary>
		/// The electric pump feeds the engine fuel to start; once it runs, its own pump does.
		/// </summary>
		public FuelPump(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
			ElectricalLoad = 100;
		}
	}
	#endregion
}
