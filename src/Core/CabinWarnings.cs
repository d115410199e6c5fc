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
	        ElectricalLoad = 10;
	    }

	    /// <summary>
	    /// The seat belt sign: lit while powered below 10,000 ft; each change sounds the chime once.
	    /// </summary>
	    public bool SeatbeltSign { get { return seatbeltSignState; } }

	    public bool SeatbeltChime { get { return seatbeltSignSoundState; } }

	    public override void Update(float dt)
	    {
	        base.Update(dt);
	        bool sign = IsOn && AircraftSystems.Aircraft.State.AltitudeMSL * 3.28084f < 10000;
	        seatbeltSignSoundState = sign != seatbeltSignState;
	        seatbeltSignState = sign;
	    }
	}
}
