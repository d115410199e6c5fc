namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A fuel tank. It holds its capacity, the fuel remaining, a level value and a display name.
	/// </summary>
	public class GenericFuelTank : AircraftSubSystemsBase, IFuelTank
	{
		#region Private Fields
		/// <summary>
		/// _capacity and _remaining are kept in the same unit.
		/// </summary>
		private double _capacity;
		private double _remaining;
		private double _level;
		private string _name;
		#endregion
	}
}
