using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Inputs;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.Input
{
	/// <summary>
	/// A desktop joystick or game pad, read through MonoGame's Joystick by its index. Its axes and
	/// buttons are named by number, and the name of the stick is the one the system gives it.
	/// </summary>
	public class Controller : IController
	{
		readonly int index;
		readonly List<ControllerAxis> axes = new List<ControllerAxis>();
		readonly List<ControllerButton> buttons = new List<ControllerButton>();

		public Controller(int index)
		{
			this.index = index;
			JoystickCapabilities capabilities = Joystick.GetCapabilities(index);
			this.Name = capabilities.DisplayName ?? "Joystick " + (index + 1);
			for (int i = 0; i < capabilities.AxisCount; i++)
			{
				this.axes.Add(new ControllerAxis(this, i, "Axis " + (i + 1)));
			}
			for (int i = 0; i < capabilities.ButtonCount; i++)
			{
				this.buttons.Add(new ControllerButton(this, i, "Button " + (i + 1)));
			}
		}

		/// <summary>
		/// Every controller of the input service's joystick device: desktop joysticks, the tilt of
		/// the device and any added controller.
		/// </summary>
		public static List<IController> Controllers
		{
			get
			{
				if (InputService.Instance == null || InputService.Instance.JoystickDevice == null)
				{
					return new List<IController>();
				}
				return InputService.Instance.JoystickDevice.Controllers.ToList();
			}
		}

		public string Name { get; private set; }

		public IEnumerable<IControllerAxis> Axes
		{
			get { return this.axes; }
		}

		public IEnumerable<IControllerButton> Buttons
		{
			get { return this.buttons; }
		}

		public IEnumerable<IControllerPOV> PovControllers
		{
			get { return Enumerable.Empty<IControllerPOV>(); }
		}

		public bool IsVirtual
		{
			get { return false; }
		}

		public InputDeviceType DeviceType
		{
			get { return InputDeviceType.Controller; }
		}

		/// <summary>
		/// A stick that is unplugged reads as centred with its buttons up.
		/// </summary>
		public void Update(float dt)
		{
			JoystickState state = Joystick.GetState(this.index);
			for (int i = 0; i < this.axes.Count; i++)
			{
				this.axes[i].Value = state.IsConnected && i < state.Axes.Length ? state.Axes[i] : 0;
			}
			for (int i = 0; i < this.buttons.Count; i++)
			{
				this.buttons[i].SetState(state.IsConnected && i < state.Buttons.Length && state.Buttons[i] == ButtonState.Pressed);
			}
		}

		class ControllerAxis : IControllerAxis
		{
			public ControllerAxis(IController controller, int index, string name)
			{
				this.Controller = controller;
				this.Index = index;
				this.Name = name;
			}

			public IController Controller { get; private set; }
			public int Index { get; private set; }
			public string Name { get; private set; }
			public int Value { get; set; }
		}
	}
}
