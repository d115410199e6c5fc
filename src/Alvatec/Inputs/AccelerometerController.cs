/*
 * Turns the device's tilt into two joystick-style axes and exposes them as a controller with no
 * buttons and one hat. Each Update reads the motion helper's attitude only while motion is enabled
 * in Settings. It scales pitch and roll into the first two axes. The constructor builds those axes
 * in a fixed order, so the update can reach them by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Input;
using Alvatec.InfiniteRunway.Inputs;
using Alvatec.InfiniteRunway.Core.Utils;
using Microsoft.Xna.Framework;

namespace Alvatec.Inputs
{
	public class AccelerometerController : IController
	{
		/// <summary>
		/// The latest tilt, in radians.
		/// </summary>
		float currentPitch = 0f;
		/// <summary>
		/// The latest roll in radians; it stays 0 while motion is off.
		/// </summary>
		float currentRoll;
		/// <summary>
		/// The motion setting as of the previous update, kept so a switch from off to on can be
		/// detected.
		/// </summary>
		bool motionsEnabled;
		List<IControllerAxis> axes;
		List<IControllerPOV> povControllers;
		public List<IControllerAxis> Axes
		{
			set
			{
				this.axes = value;
			}
		}

		public List<IControllerPOV> PovControllers
		{
			set
			{
				this.povControllers = value;
			}
		}
		public string Name
		{
			get;
		}
		IEnumerable<IControllerAxis> IController.Axes
		{
			get
			{
				return this.axes;
			}
		}
		IEnumerable<IControllerButton> IController.Buttons
		{
			get
			{
				return Enumerable.Empty<IControllerButton>();
			}
		}
		IEnumerable<IControllerPOV> IController.PovControllers
		{
			get
			{
				return this.povControllers;
			}
		}
		public InputDeviceType DeviceType
		{
			get
			{
				return InputDeviceType.Accelerometer;
			}
		}
		/// <summary>
		/// Name and IsVirtual are get-only, so only the constructor can set Name. IsVirtual is
		/// never assigned and reads false.
		/// </summary>
		public AccelerometerController()
		{
			this.Name = "Accelerometer";
			// Pitch must stay at position 0 and Roll at position 1, because
			// UpdateValuesFromAccelerometer casts axes[0] and axes[1] directly.
			Axes = new List<IControllerAxis>
			{
				new AccelerometerAxis(this)
				{
					Name = "Pitch",
					Axis = JoystickAxisType.Y,
					Index = 0
				},
				new AccelerometerAxis(this)
				{
					Name = "Roll",
					Axis = JoystickAxisType.X,
					Index = 1
				}
			};
			PovControllers = new List<IControllerPOV>
			{
				new ScreenPovController(this)
				{
					Name = "Screen",
					Index = 0
				}
			};
		}
		/// <summary>
		/// Calibration is called on the first update once motion is enabled in Settings. A tilt of
		/// 90 degrees either way is the full deflection of an axis; with motion off (Tilt to Fly)
		/// the axes rest centred.
		/// </summary>
		void UpdateValuesFromAccelerometer()
		{
			// Calibrate runs only on the update where the setting turns from off to on, not on
			// every update while it stays on.
			if (Settings.ButtonEnableMotions && !this.motionsEnabled)
			{
				MotionHelper.Motion.Calibrate();
			}
			this.motionsEnabled = Settings.ButtonEnableMotions;
			AttitudeData attitude = Settings.ButtonEnableMotions ? MotionHelper.Motion.AttitudeData : null;
			// A null attitude, whether motion is off or no reading exists yet, leaves both axes at
			// 0.
			this.currentPitch = attitude == null ? 0f : attitude.Pitch;
			this.currentRoll = attitude == null ? 0f : attitude.Roll;
			((AccelerometerAxis)this.axes[0]).Value = (int)MathHelper.Clamp(this.currentPitch / MathHelper.PiOver2 * 32767f, -32767f, 32767f);
			((AccelerometerAxis)this.axes[1]).Value = (int)MathHelper.Clamp(this.currentRoll / MathHelper.PiOver2 * 32767f, -32767f, 32767f);
		}
		public void Update(float dt)
		{
			this.UpdateValuesFromAccelerometer();
		}

		public bool IsVirtual
		{
			get;
		}
	}
}
