namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a TCAS sub system.
	/// </summary>
	/// <devnote>
	/// For reference, see:
	/// http://en.wikipedia.org/wiki/Traffic_collision_avoidance_system
	/// </devnote>
	public class TCAS : ElectricalPoweredSubSystem
	{
		/// <summary>
		/// A timer used by the collision-avoidance unit.
		/// </summary>
		private float tcasTimeout;

		public TCAS(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
			ElectricalLoad = 40;
		}

		/// <summary>
		/// Other aircraft within 6 nm and 1200 ft, and whether one of them is within 2 nm and
		/// 600 ft (a traffic advisory).
		/// </summary>
		public int TrafficCount { get; private set; }

		public bool TrafficAdvisory { get; private set; }

		/// <summary>
		/// Powered, it looks at the traffic around once a second.
		/// </summary>
		public override void Update(float dt)
		{
			base.Update(dt);
			tcasTimeout -= dt;
			if (tcasTimeout > 0) return;
			tcasTimeout = 1;
			TrafficCount = 0;
			TrafficAdvisory = false;
			var core = InfiniteRunwayCore.Instance;
			if (!IsOn || core == null) return;
			var own = AircraftSystems.Aircraft.State.Position;
			foreach (var other in core.AircraftList)
			{
				if (other.State == AircraftSystems.Aircraft.State) continue;
				var offset = other.State.Position - own;
				float distance = new Microsoft.Xna.Framework.Vector2(offset.X, offset.Z).Length(), height = System.Math.Abs(offset.Y);
				if (distance < 6 * ConversionFactors.MetersPerNauticalMile && height < 1200 / 3.28084f) TrafficCount++;
				if (distance < 2 * ConversionFactors.MetersPerNauticalMile && height < 600 / 3.28084f) TrafficAdvisory = true;
			}
		}
	}
}
