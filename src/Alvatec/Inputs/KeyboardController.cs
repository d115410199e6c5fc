/*
 * Stands in the controller list for the keyboard. Each getter returns a new empty list on every
 * call, and Update does nothing. Pressed keys are tracked by KeyboardDevice, not here.
 */
using System.Collections.Generic;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class KeyboardController : IController
	{
		public KeyboardController()
		{
		}

		public string Name
		{
			get
			{
				return "Keyboard";
			}
		}

		public IEnumerable<IControllerAxis> Axes
		{
			get
			{
				return new List<IControllerAxis>();
			}
		}

		public IEnumerable<IControllerButton> Buttons
		{
			get
			{
				return new List<IControllerButton>();
			}
		}

		public IEnumerable<IControllerPOV> PovControllers
		{
			get
			{
				return new List<IControllerPOV>();
			}
		}

		public void Update(float dt)
		{
		}

		public bool IsVirtual
		{
			get
			{
				return false;
			}
		}

		public InputDeviceType DeviceType
		{
			get
			{
				return InputDeviceType.Keyboard;
			}
		}
	}
}
