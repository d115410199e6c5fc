/*
 * Wraps one connected game controller as a controller with three thumbstick axes and four face
 * buttons. Setting Controller creates the axes from the gamepad's thumbsticks, and the constructor
 * adds the buttons. Update refreshes only the buttons, because each axis reads its inputs whenever
 * Value is asked. A controller without a gamepad profile ends up with no axes and no buttons.
 */
using System.Collections.Generic;
using Alvatec.Input;
using GameController;

namespace Alvatec.Inputs
{
	public class iOSGamePadController : IController
	{
		GCController controller;
		List<iOSGamePadAxis> axes;
		List<iOSGamePadButton> buttons;
		List<iOSGamePadPovController> povControllers;
		public GCController Controller
		{
			get
			{
				return this.controller;
			}
			set
			{
				// Each set appends three new axes to the list; it does not replace the ones
				// already there.
				this.controller = value;
				if (this.controller.Gamepad != null)
				{
					this.axes.Add(new iOSGamePadAxis(this, "Yaw", this.controller.Gamepad.LeftThumbstick.Left, this.controller.Gamepad.LeftThumbstick.Right)
					{
						Axis = JoystickAxisType.X
					});
					// The negative input is Up and the positive is Down, so pushing the left stick
					// down gives a positive Pitch.
					this.axes.Add(new iOSGamePadAxis(this, "Pitch", this.controller.Gamepad.LeftThumbstick.Up, this.controller.Gamepad.LeftThumbstick.Down)
					{
						Axis = JoystickAxisType.Y
					});
					// The positive input here is Left, so pushing the right stick left gives a
					// positive Roll.
					this.axes.Add(new iOSGamePadAxis(this, "Roll", this.controller.Gamepad.RightThumbstick.Right, this.controller.Gamepad.RightThumbstick.Left)
					{
						Axis = JoystickAxisType.X
					});
				}
			}
		}
		public iOSGamePadController(GCController controller)
		{
			// The lists must exist before Controller is set, because its setter adds to axes.
			this.buttons = new List<iOSGamePadButton>();
			this.axes = new List<iOSGamePadAxis>();
			this.povControllers = new List<iOSGamePadPovController>();
			this.Controller = controller;
			if (this.controller.Gamepad != null)
			{
				this.buttons.Add(new iOSGamePadButton(this, "IF XBox Gamepad A", this.controller.Gamepad.ButtonA));
				this.buttons.Add(new iOSGamePadButton(this, "IF XBox Gamepad B", this.controller.Gamepad.ButtonB));
				this.buttons.Add(new iOSGamePadButton(this, "IF XBox Gamepad X", this.controller.Gamepad.ButtonX));
				this.buttons.Add(new iOSGamePadButton(this, "IF XBox Gamepad Y", this.controller.Gamepad.ButtonY));
			}
		}

		public string Name
		{
			get
			{
				// The name is null, not an empty string.
				return null;
			}
		}

		public void Update(float dt)
		{
			foreach (iOSGamePadButton button in this.buttons)
			{
				button.SetState(dt);
			}
		}

		public IEnumerable<IControllerAxis> Axes
		{
			get
			{
				return this.axes;
			}
		}

		public IEnumerable<IControllerButton> Buttons
		{
			get
			{
				return this.buttons;
			}
		}

		public IEnumerable<IControllerPOV> PovControllers
		{
			get
			{
				return this.povControllers;
			}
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
				return InputDeviceType.Controller;
			}
		}
	}
}
