/*
 * Base class for per-frame flight analysis of one aircraft. Update runs UpdateFlightSpeed, which
 * does nothing here, and Render does nothing either, so subclasses add the behaviour by overriding
 * them.
 */
using Microsoft.Xna.Framework;
using ProtoBuf;
using Newtonsoft.Json;
using Microsoft.WindowsAzure;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	public class FlightAnalyzer
	{
		protected AircraftBase aircraft;

		public AircraftBase Aircraft {
            get { return aircraft; }
            set
            {
                aircraft = value;
            }
		}
		
		public FlightAnalyzer (AircraftBase aircraft)
		{
			this.aircraft = aircraft;
		}
		
		/// <summary>
		/// An override that replaces this should still call UpdateFlightSpeed if it wants the speed
		/// step.
		/// </summary>
		public virtual void Update (float dt)
		{
			UpdateFlightSpeed (dt);
		}

		protected virtual void UpdateFlightSpeed (float dt)
		{
		}
		
		public virtual void Render ()
		{
		}
	}
}
