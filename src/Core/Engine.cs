using Alvatec.Framework;
using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents an engine. This is the most shallow engine we support, and the
	/// base of both <see cref="PistonEngine"/> and <see cref="JetEngine"/>.
	/// </summary>
	public class Engine : AircraftSubSystemsBase
	{
		#region Private Fields
		/// <summary>
		/// Definition data for this engine.
		/// </summary>
		private EngineDefinition definition;
		private float rpm;
		private float maxRPM;
		/// <summary>
		/// The speed range of the engine runs from idleRPM up to maxRPM.
		/// </summary>
		private float idleRPM;
		#endregion

		public Engine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems)
		{
			this.definition = definition;
		}

		public EngineDefinition Definition { get { return definition; } }

		public float RPM { get { return rpm; } protected set { rpm = value; } }

		public float MaxRPM { get { return maxRPM; } protected set { maxRPM = value; } }

		public float IdleRPM { get { return idleRPM; } protected set { idleRPM = value; } }

		/// <summary>
		/// Takes the given kilograms of fuel evenly from the selected tanks that still hold fuel;
		/// false when they are all empty.
		/// </summary>
		protected bool BurnFuel(double mass)
		{
			var tanks = System.Array.FindAll(AircraftSystems.SelectedFuelTanks, t => t.Remaining > 0);
			foreach (var tank in tanks)
				tank.Remaining = System.Math.Max(0, tank.Remaining - mass / tanks.Length);
			return tanks.Length > 0;
		}

		/// <summary>
		/// Puts a load of the engine (its starter, alternator or fuel pump) behind a switch of its
		/// own on the master switch.
		/// </summary>
		protected GenericElectricalSwitch Connect(IElectricalSubSystemComponent load)
		{
			var electricalSwitch = new GenericElectricalSwitch(AircraftSystems);
			AircraftSystems.MasterSwitch.AddPoweredSubSystem(electricalSwitch);
			electricalSwitch.AddPoweredSubSystem(load);
			return electricalSwitch;
		}

		/// <summary>
		/// Pushes the aircraft along its nose, at the engine's position.
		/// </summary>
		protected void ApplyThrust(float thrust)
		{
			var force = Vector3.Forward * thrust;
			var position = definition.Position;
			AircraftSystems.Aircraft.Physics.AddLocalForceAtLocalPosition(ref force, ref position);
		}
	}
}
