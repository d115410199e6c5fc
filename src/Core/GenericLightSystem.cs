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
	}
}
