using Microsoft.Xna.Framework;
using ProtoBuf;
using Newtonsoft.Json;
using Microsoft.WindowsAzure;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	using Alvatec.InfiniteRunway.Physics;
	/// <summary>
	/// Derives flight values for a single aircraft. Update and UpdateFlightSpeed are virtual so
	/// that subclasses can extend them.
	/// </summary>
	public class FlightAnalyzer
	{
		private AircraftBase aircraft;

		public AircraftBase Aircraft {
            set
            {
            }
		}
		
		public FlightAnalyzer (AircraftBase aircraft)
		{
		}
		
		public virtual void Update (float dt)
		{
		}

		protected virtual void UpdateFlightSpeed (float dt)
		{
		}
		
		public virtual void Render ()
		{
		}
	}
}
