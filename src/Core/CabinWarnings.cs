using Microsoft.Xna.Framework;

using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a cabin warnings - inside the plane in the cockpit.
	/// </summary>
	public class CabinWarnings : ElectricalPoweredSubSystem
	{
	    /// <summary>
	    /// seatbeltSignState tracks the sign itself. seatbeltSignSoundState tracks its chime
	    /// separately.
	    /// </summary>
	    private bool seatbeltSignState;
	    private bool seatbeltSignSoundState;

	    public CabinWarnings(IAircraftSystems aircraftSystems)
	        : base(aircraftSystems)
	    {
	    }
	}
}
