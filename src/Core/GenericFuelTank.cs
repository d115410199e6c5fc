/*
 * A fuel tank that keeps a name, a capacity and the fuel remaining, and recomputes the level
 * (remaining as a share of capacity) each time Remaining is set.
 */
namespace Alvatec.InfiniteRunway.Core
{
	public class GenericFuelTank : AircraftSubSystemsBase, IFuelTank
	{
		#region Private Fields
		private double _capacity;
		private double _remaining;
		private double _level;
		private string _name;
		#endregion

		public GenericFuelTank(IAircraftSystems aircraftSystems, string name, double capacity, double remaining)
			: base(aircraftSystems)
		{
			_name = name;
			_capacity = capacity;
			// Set through the property rather than the field, so the level is computed from the
			// start.
			Remaining = remaining;
		}

		public string Name { get { return _name; } }

		public double Capacity { get { return _capacity; } }

		public double Remaining
		{
			get { return _remaining; }
			set
			{
				_remaining = value;
				// For example, capacity 200 and remaining 50 give a level of 0.25; a capacity of
				// zero or less gives 0 rather than dividing by it.
				_level = _capacity > 0 ? _remaining / _capacity : 0;
			}
		}

		/// <summary>
		/// The share of the capacity that is left, 0 to 1.
		/// </summary>
		public double Level { get { return _level; } }
	}
}
