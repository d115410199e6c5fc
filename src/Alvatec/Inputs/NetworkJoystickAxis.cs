/*
 * A network joystick axis that keeps the value NetworkAxes writes into it, between -32767 and
 * 32767. Index is the axis's position in its controller's list, given by AddAxis.
 */
using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class NetworkJoystickAxis : IControllerAxis
	{
		int index;
		IController controller;
		string name;
		JoystickAxisType axis;
		/// <summary>
		/// The value never passes through here unchecked; only NetworkAxes.Set clamps it before
		/// writing.
		/// </summary>
		int value;
		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		public IController Controller
		{
			get
			{
				return this.controller;
			}
			set
			{
				this.controller = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public JoystickAxisType Axis
		{
			set
			{
				this.axis = value;
			}
		}

		public int Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public NetworkJoystickAxis(NetworkJoystickController controller)
		{
			this.controller = controller;
		}
	}
}
