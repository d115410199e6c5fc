using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.Input
{
	/// <summary>
	/// A device with axes, buttons and POV hats: a joystick, a game pad, the keyboard, the tilt of
	/// the device or a controller fed over the network.
	/// </summary>
	public interface IController
	{
		string Name { get; }
		IEnumerable<IControllerAxis> Axes { get; }
		IEnumerable<IControllerButton> Buttons { get; }
		IEnumerable<Alvatec.Inputs.IControllerPOV> PovControllers { get; }
		bool IsVirtual { get; }
		Alvatec.Inputs.InputDeviceType DeviceType { get; }
		void Update(float dt);
	}

	/// <summary>
	/// One analog axis of a controller. Value runs from -32768 to 32767, as desktop joysticks
	/// report it.
	/// </summary>
	public interface IControllerAxis
	{
		IController Controller { get; }
		int Index { get; }
		string Name { get; }
		int Value { get; }
		/// <summary>
		/// Whether the axis reads a range of values rather than only on and off: every axis these
		/// devices give does.
		/// </summary>
		bool IsAnalog { get { return true; } }
	}

	public interface IControllerButton
	{
		event EventHandler ButtonPressed;
		event EventHandler ButtonReleased;
		event EventHandler ButtonRepeat;
		IController Controller { get; }
		int Index { get; }
		string Name { get; }
		bool Pressed { get; }
		eButtonState State { get; }
	}

	public enum eButtonState
	{
		Released = 0,
		Pressed = 1,
	}
}

namespace Alvatec.Inputs
{
	using Alvatec.Input;

	public interface IControllerPOV
	{
		int Index { get; }
		IController Controller { get; }
		string Name { get; }
		void Update();
	}

	/// <summary>
	/// A source of controllers: the keyboard, or the joysticks and game pads together.
	/// </summary>
	public interface IControllerDevice
	{
		event EventHandler ButtonPressed;
		IEnumerable<IController> Controllers { get; }
		void CreateDevice(IntPtr handle);
		void AddDevice(IController controller);
		void Update(float dt);
		void Destroy();
	}

	public interface IInputService
	{
		IEnumerable<SimulatorCommand> Commands { get; }
		void RegisterCommand(SimulatorCommand command);
		void Update(float p);
		void UpdateCompleted();
	}

	public enum InputDeviceType
	{
		Keyboard,
		Controller,
		Accelerometer,
		Network,
	}

	public enum JoystickAxisType
	{
		X,
		Y,
	}

	/// <summary>
	/// Flight commands are the flight axes; simulator commands are all the others. Each kind is
	/// saved in its own list.
	/// </summary>
	public enum eInputSource
	{
		Flight,
		Simulator,
	}

	/// <summary>
	/// The keyboard and the joysticks that the commands read each frame.
	/// </summary>
	public class InputDevices
	{
		public KeyboardDevice Keyboard { get; set; }
		public IControllerDevice Joystick { get; set; }

		public void Update(float dt)
		{
			if (this.Keyboard != null)
			{
				this.Keyboard.Update(dt);
			}
			if (this.Joystick != null)
			{
				this.Joystick.Update(dt);
			}
		}
	}
}
