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
	}
}
