using System;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// What every aircraft of the simulator has: its configuration, the state it is in, and the
	/// flaps setting chosen among the configuration's.
	/// </summary>
	public partial class AircraftBase
	{
		private int flapsIndex;

		public AircraftConfiguration Configuration { get; protected set; }

		public AircraftState State { get; protected set; }

		/// <summary>
		/// The selected entry of the configuration's flaps settings, 0 being flaps up.
		/// </summary>
		public int FlapsIndex
		{
			get { return flapsIndex; }
			set
			{
				var settings = Configuration.FlapsConfiguration;
				flapsIndex = settings == null ? 0 : Math.Max(0, Math.Min(value, settings.Length - 1));
			}
		}

		/// <summary>
		/// The flaps angle of the selected setting, in degrees.
		/// </summary>
		public float FlapsAngle
		{
			get
			{
				var settings = Configuration.FlapsConfiguration;
				return settings == null || settings.Length == 0 ? 0 : settings[flapsIndex].FlapsAngle;
			}
		}
	}
}
