using System;
using CoreMotion;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Inputs
{
	/// <summary>
	/// The base motion source. Its members do nothing, and IsSupported stays false unless a
	/// subclass sets it.
	/// </summary>
	public class MotionBase
	{
		bool isCalibrationDataAvailable;
		bool isSupported;
		public event EventHandler Calibrated = delegate { };
		protected void RaiseCalibrated()
		{
			this.Calibrated(this, EventArgs.Empty);
		}

		/// <summary>
		/// The latest tilt from the calibration, or null before the first reading.
		/// </summary>
		public AttitudeData AttitudeData
		{
			get;
			set;
		}

		/// <summary>
		/// The gravity reading that counts as level.
		/// </summary>
		public Vector3 CalibrationData
		{
			get;
			set;
		}

		public virtual bool IsCalibrationDataAvailable
		{
			get
			{
				return this.isCalibrationDataAvailable;
			}
			private set
			{
				this.isCalibrationDataAvailable = value;
			}
		}

		public virtual bool IsSupported
		{
			get
			{
				return this.isSupported;
			}
			protected set
			{
				this.isSupported = value;
			}
		}

		/// <summary>
		/// Calibrate, Start and Stop do nothing here. Subclasses override them.
		/// </summary>
		public virtual void Calibrate()
		{
		}

		public virtual void Start()
		{
		}

		public virtual void Stop()
		{
		}
	}
}
