/*
 * An electrical switch tagged with a light type, fixed when it is built and read back through
 * LightType.
 */
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a generic light switch subsystem.
	/// </summary>
	public class GenericLightSwitch : GenericElectricalSwitch
	{
		private LightType lightType;

		public GenericLightSwitch(IAircraftSystems aircraftSystems, LightType lightType)
			: base(aircraftSystems)
		{
			this.lightType = lightType;
		}

		public LightType LightType { get { return lightType; } }
	}
}
