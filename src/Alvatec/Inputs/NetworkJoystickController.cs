using System.Collections.Generic;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// A controller whose parts are supplied from outside. Its lists are null until they are set.
	/// </summary>
	public class NetworkJoystickController : IController
	{
		List<IControllerAxis> axes;
		List<IControllerPOV> povControllers;
		List<IControllerButton> buttons;
		public List<IControllerAxis> Axes
		{
			get
			{
				return this.axes;
			}
			set
			{
				this.axes = value;
			}
		}

		public List<IControllerPOV> PovControllers
		{
			get
			{
				return this.povControllers;
			}
			set
			{
				this.povControllers = value;
			}
		}

		public List<IControllerButton> Buttons
		{
			get
			{
				return this.buttons;
			}
			set
			{
				this.buttons = value;
			}
		}

		public InputDeviceType DeviceType
		{
			get
			{
				return InputDeviceType.Network;
			}
		}
		public string Name
		{
			get
			{
				return "Networked";
			}
		}
		System.Collections.Generic.IEnumerable<IControllerAxis> IController.Axes
		{
			get
			{
				return this.axes;
			}
		}
		System.Collections.Generic.IEnumerable<IControllerButton> IController.Buttons
		{
			get
			{
				return this.buttons;
			}
		}
		System.Collections.Generic.IEnumerable<IControllerPOV> IController.PovControllers
		{
			get
			{
				return this.povControllers;
			}
		}
		public NetworkJoystickController()
		{
		}
		public void Update(float dt)
		{
		}

		public bool IsVirtual
		{
			get;
		}
	}
}
