using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// One axis built from two opposite button inputs, such as a thumbstick's left and right.
	/// </summary>
	public class iOSGamePadAxis : IControllerAxis
	{
		iOSGamePadController controller;
		GameController.GCControllerButtonInput axis1;
		GameController.GCControllerButtonInput axis2;
		string name;
		JoystickAxisType axisType;
		public iOSGamePadAxis(iOSGamePadController controller, string name, GameController.GCControllerButtonInput axis1, GameController.GCControllerButtonInput axis2)
		{
			this.controller = controller;
			this.name = name;
			this.axis1 = axis1;
			this.axis2 = axis2;
		}
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public IController Controller
		{
			get
			{
				return this.controller;
			}
		}

		public int Index
		{
			get
			{
				return -1;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public JoystickAxisType Axis
		{
			set
			{
				this.axisType = value;
			}
		}

		/// <summary>
		/// The second input less the first, each pressed from 0 to 1, on the joystick scale. Writes
		/// to Value are ignored.
		/// </summary>
		public int Value
		{
			get
			{
				return (int)((this.axis2.Value - this.axis1.Value) * 32767f);
			}
			set
			{
			}
		}
	}
}
