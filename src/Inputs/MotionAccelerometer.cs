/*
 * Reads the device's gravity vector whenever the shared accelerometer reports and passes it to the
 * tilt calculation in the other part of this partial class. After calibration has been cleared,
 * the first reading that comes in while calibration data is available records the screen
 * orientation from that gravity. Start and Stop attach and detach the handler, so readings arrive
 * only between them.
 */
using System;
using CoreMotion;
using Microsoft.Xna.Framework;
using UIKit;

namespace Alvatec.InfiniteRunway.Inputs
{
	public partial class MotionAccelerometer : MotionBase
	{
		DisplayOrientation calibrationOrientation;
		bool calibrated;
		bool enabled;
		public bool Enabled
		{
			set
			{
				this.enabled = value;
			}
		}
		public override void Start()
		{
			// An interval of 0.02 s asks for 50 readings per second.
			UIAccelerometer.SharedAccelerometer.UpdateInterval = 0.02;
			UIAccelerometer.SharedAccelerometer.Acceleration += this.HandleUIAccelerometerSharedAccelerometerAcceleration;
		}

		public override void Stop()
		{
			UIAccelerometer.SharedAccelerometer.Acceleration -= this.HandleUIAccelerometerSharedAccelerometerAcceleration;
		}

		public MotionAccelerometer()
		{
			this.IsSupported = true;
		}
		void HandleUIAccelerometerSharedAccelerometerAcceleration(object sender, UIAccelerometerEventArgs e)
		{
			this.UpdateAccelerometer();
		}
		void UpdateAccelerometer()
		{
			var accelerometerData = CMAccelerometer.Data;
			if (accelerometerData != null)
			{
				Vector3 gravity = new Vector3((float)accelerometerData.Acceleration.X, (float)accelerometerData.Acceleration.Y, (float)accelerometerData.Acceleration.Z);
				this.UpdateAccelerometer(gravity);
				// Only the first reading after Calibrate clears the flag records the orientation;
				// later readings skip this block until Calibrate runs again.
				if (this.IsCalibrationDataAvailable && !this.calibrated)
				{
					this.calibrated = true;
					accelerometerData.Dispose();
					accelerometerData = null;
					// For example, gravity with X = 0 and Y = -1 gives atan2(0, -1) = π, which is
					// 180 degrees.
					this.calibrationOrientation = (DisplayOrientation)MathHelper.ToDegrees((float)Math.Atan2(gravity.X, gravity.Y));
				}
			}
		}
		public override void Calibrate()
		{
			// atan2(0, -1) is 180 degrees. When the stored orientation is 180, calibration is not
			// cleared and the recorded orientation stays; any other value makes the next reading
			// record it again.
			if (MathHelper.ToDegrees((float)Math.Atan2(0.0, -1.0)) == (float)this.calibrationOrientation)
			{
				return;
			}
			this.calibrated = false;
		}
		public override bool IsCalibrationDataAvailable
		{
			get
			{
				return Accelerometer.Current.IsSupported;
			}
		}
	}
}
