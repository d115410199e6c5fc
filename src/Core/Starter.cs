/*
 * An electrical load of 2800 that raises StarterEngaged when it powers on and StarterDisengaged
 * when it powers off.
 */
using System;
using Alvatec.Framework;
using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	public class Starter : ElectricalPoweredSubSystem
	{
        public event EventHandler StarterEngaged;
        public event EventHandler StarterDisengaged;
        
		private PistonEngine engine;

		public Starter(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
			ElectricalLoad = 2800;
		}

		/// <summary>
		/// The starter turns the engine while power reaches it.
		/// </summary>
		public override void OnPowerOn()
		{
			// The null-conditional call raises nothing when no handler is subscribed, and the same
			// holds for the power-off event.
			StarterEngaged?.Invoke(this, EventArgs.Empty);
		}

		public override void OnPowerOff()
		{
			StarterDisengaged?.Invoke(this, EventArgs.Empty);
		}
	}
}
