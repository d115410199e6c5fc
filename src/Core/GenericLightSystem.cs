using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a generic light subsystem.
	/// </summary>
	public class GenericLightSystem : ElectricalPoweredSubSystem
	{
		/// <summary>
		/// The kind of light that this system powers.
		/// </summary>
		private LightType lightType;

		/// <summary>
		/// A light draws its load (watts) from its switch while it is lit.
		/// </summary>
		public GenericLightSystem(IAircraftSystems aircraftSystems, LightType lightType)
			: base(aircraftSystems)
		{
			this.lightType = lightType;
			ElectricalLoad = 60;
		}

		public LightType LightType { get { return lightType; } }
	}
}
