using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// A tilt axis that belongs to an AccelerometerController. Its index, name, axis and value can
	/// only be written.
	/// </summary>
	public class AccelerometerAxis : IControllerAxis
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

		/// <summary>
		/// The stored value is never read by anything in this class.
		/// </summary>
		public int Value
		{
			set
			{
				this.value = value;
			}
		}

		public AccelerometerAxis(AccelerometerController controller)
		{
			this.controller = controller;
		}
	}
}
