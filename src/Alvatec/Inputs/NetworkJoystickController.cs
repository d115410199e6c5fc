using System.Collections.Generic;
using Alvatec.Input;
using Microsoft.Xna.Framework;

namespace Alvatec.Inputs
{
	/// <summary>
	/// A joystick that a program outside moves over the network: its axes X (Roll), Y (Pitch), Z,
	/// the slider (Throttle) and the twist RZ (Yaw), and fourteen buttons. The flight axes of the
	/// same names take its axes when it is set as the controller.
	/// </summary>
	public class NetworkJoystickController : IController
	{
		List<IControllerAxis> axes;
		List<IControllerPOV> povControllers;
		NetworkButtons buttons;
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

		public NetworkButtons Buttons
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
				return this.buttons;
			}
		}
		IEnumerable<IControllerPOV> IController.PovControllers
		{
			get
			{
				return this.povControllers;
			}
		}
		public NetworkJoystickController()
		{
			this.axes = new List<IControllerAxis>();
			this.XYZAxis = new NetworkAxes(this.AddAxis("Roll"), this.AddAxis("Pitch"), this.AddAxis("Z"));
			this.Slider = new NetworkAxes(this.AddAxis("Throttle")) { Lever = true };
			this.RXYZ = new NetworkAxes(this.AddAxis("Yaw"));
			this.povControllers = new List<IControllerPOV>();
			this.buttons = new NetworkButtons();
			for (int i = 0; i < 14; i++)
			{
				this.buttons.Add(new NetworkControllerButton { Controller = this, Index = i, Name = "Button " + (i + 1) });
			}
		}

		public NetworkAxes XYZAxis { get; private set; }
		public NetworkAxes Slider { get; private set; }
		public NetworkAxes RXYZ { get; private set; }

		NetworkJoystickAxis AddAxis(string name)
		{
			NetworkJoystickAxis axis = new NetworkJoystickAxis(this) { Index = this.axes.Count, Name = name };
			this.axes.Add(axis);
			return axis;
		}
		public void Update(float dt)
		{
		}

		public bool IsVirtual
		{
			get;
		}
	}

	/// <summary>
	/// Up to three axes set together, each from -1 to 1 over a joystick's full travel, or from 0
	/// to 1 for a lever, such as the slider, whose 0 is the travel's end (a throttle closed).
	/// </summary>
	public class NetworkAxes
	{
		readonly NetworkJoystickAxis[] axes;

		public NetworkAxes(params NetworkJoystickAxis[] axes)
		{
			this.axes = axes;
		}

		public bool Lever { get; set; }

		public double X { set { this.Set(0, value); } }
		public double Y { set { this.Set(1, value); } }
		public double Z { set { this.Set(2, value); } }

		void Set(int index, double value)
		{
			float travel = this.Lever ? (float)value * 2f - 1f : (float)value;
			this.axes[index].Value = (int)(MathHelper.Clamp(travel, -1f, 1f) * 32767f);
		}
	}

	/// <summary>
	/// The buttons of a network joystick; B1 to B14 press or release one.
	/// </summary>
	public class NetworkButtons : List<IControllerButton>
	{
		public bool B1 { set { this.Press(0, value); } }
		public bool B2 { set { this.Press(1, value); } }
		public bool B3 { set { this.Press(2, value); } }
		public bool B4 { set { this.Press(3, value); } }
		public bool B5 { set { this.Press(4, value); } }
		public bool B6 { set { this.Press(5, value); } }
		public bool B7 { set { this.Press(6, value); } }
		public bool B8 { set { this.Press(7, value); } }
		public bool B9 { set { this.Press(8, value); } }
		public bool B10 { set { this.Press(9, value); } }
		public bool B11 { set { this.Press(10, value); } }
		public bool B12 { set { this.Press(11, value); } }
		public bool B13 { set { this.Press(12, value); } }
		public bool B14 { set { this.Press(13, value); } }

		void Press(int index, bool pressed)
		{
			((NetworkControllerButton)this[index]).Pressed = pressed;
		}
	}
}
