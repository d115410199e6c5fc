using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// The constructor ignores its argument, so the controller stays null until it is set.
	/// </summary>
	public class NetworkJoystickAxis : IControllerAxis
	{
		int index;
		IController controller;
		string name;
		JoystickAxisType axis;
		int value;
		public int Index
		{
			set
			{
				this.index = value;
			}
		}

		public IController Controller
		{
			set
			{
				this.controller = value;
			}
		}

		public string Name
		{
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
			set
			{
				this.value = value;
			}
		}

		public NetworkJoystickAxis(NetworkJoystickController controller)
		{
		}
	}
}
