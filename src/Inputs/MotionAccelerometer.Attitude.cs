using System;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Inputs
{
	/// <summary>
	/// The tilt of the device from its calibration, in radians.
	/// </summary>
	public class AttitudeData
	{
		public float Pitch;
		public float Roll;
	}

	public partial class MotionAccelerometer
	{
		/// <summary>
		/// Takes one gravity reading. The first one after a calibration becomes the level; the tilt
		/// from it is the attitude: roll turns about the axis out of the screen's top edge (X against
		/// Y), pitch about the screen's width (Z against Y).
		/// </summary>
		void UpdateAccelerometer(Vector3 gravity)
		{
			if (!this.calibrated)
			{
				this.CalibrationData = gravity;
				this.RaiseCalibrated();
			}
			Vector3 level = this.CalibrationData;
			this.AttitudeData = new AttitudeData
			{
				Roll = (float)(Math.Atan2(gravity.X, -gravity.Y) - Math.Atan2(level.X, -level.Y)),
				Pitch = (float)(Math.Atan2(gravity.Z, -gravity.Y) - Math.Atan2(level.Z, -level.Y)),
			};
		}
	}
}
