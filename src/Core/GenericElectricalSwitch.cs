using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a generic electrical switch subsystem.
	/// </summary>
	public class GenericElectricalSwitch : ElectricalSwitchSubSystem
	{
		public GenericElectricalSwitch(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
		}
	}
}
