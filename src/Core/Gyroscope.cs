using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Emulates a vacuum driven gyroscope.
	/// </summary>
	public class Gyroscope : ElectricalPoweredSubSystem
	{
		#region Private Fields
		/// <summary>
		/// _rpm follows targetRPM, which models the gyro spinning up and down.
		/// </summary>
		private float targetRPM;
		private float _rpm;
		#endregion

		public Gyroscope(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
		}

		public float RPM { get { return _rpm; } }

		/// <summary>
		/// Powered, the gyro spins up toward its running speed; without power it runs down.
		/// </summary>
		public override void Update(float dt)
		{
			base.Update(dt);
			targetRPM = IsOn ? 24000 : 0;
			_rpm += (targetRPM - _rpm) * System.Math.Min(1, dt / 20);
		}
	}
}
