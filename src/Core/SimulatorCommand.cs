using Alvatec.Input;
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Inputs;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a Command within the Simulator.  Can be executed via axes or keys.
	/// </summary>
	public class SimulatorCommand
	{
		#region Event Handlers

		/// <summary>
		/// Execute's parameters default to null, so Executing handlers must accept a null array as
		/// well as an empty one.
		/// </summary>
		public Action<CommandParameter[]> Executing;
		public Action Pressed;
		public Action Released;
		/// <summary>
		/// The first argument is an int and the second a float, matching the int axis fields and a
		/// float value.
		/// </summary>
		public Action<int, float> AxisValueChanged;

		#endregion Event Handlers

		#region Fields

		IControllerButton _controllerButton;
		IControllerAxis axis;

		/// <summary>
		/// The primary, alternate and default keys are separate fields. Setting KeyboardKey does
		/// not change DefaultKeyboardKey.
		/// </summary>
		Key
			keyboardKey,
			alternateKeyboardKey;

		double lastTime;

		bool
			executing;

		int lastAxisValue;

		Key 
			defaultKeyboardKey;

		SupportedBindings
			supportedBindings;

        string
            name,
            friendlyName,
            description;

		int
			repeatFrequency;

		bool 
			repeat;

		CommandsManager 
			_manager;

		Key 
			modifierKey;

		string 
			group;

		int
			axisValue;

		bool
			isPressed,
			keyDown;

		eInputSource
			inputSource = eInputSource.Simulator;

		SimulatorCommand
			alternateCommand;

		KeyboardDevice
			keyboard;

		/// <summary>
		/// The flight axis that this command binds, for a flight command; its dead zone,
		/// sensitivity and inversion are saved with the command.
		/// </summary>
		internal FlightCommandAxis
			flightCommandAxis;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Built this way, the command has no manager until the Manager setter is used.
		/// </summary>
		public SimulatorCommand() { }

		public SimulatorCommand(CommandsManager manager) { this._manager = manager; }

		#endregion Constructors

		#region Properties

		public bool IsPressed { get { return isPressed; } set { isPressed = value; } }
		/// <summary>
		/// Binding a button hooks its events to this command, and the previous button is let go.
		/// </summary>
		public IControllerButton ControllerButton
		{
			get { return _controllerButton; }
			set
			{
				if (_controllerButton != null)
				{
					_controllerButton.ButtonPressed -= ButtonPressed;
					_controllerButton.ButtonRepeat -= ButtonRepeated;
					_controllerButton.ButtonReleased -= ButtonReleased;
				}
				_controllerButton = value;
				if (_controllerButton != null)
				{
					_controllerButton.ButtonPressed += ButtonPressed;
					_controllerButton.ButtonRepeat += ButtonRepeated;
					_controllerButton.ButtonReleased += ButtonReleased;
				}
			}
		}
		/// <summary>
		/// A flight command hands its axis on to its flight axis.
		/// </summary>
		public IControllerAxis Axis
		{
			get { return axis; }
			set
			{
				axis = value;
				if (flightCommandAxis != null) flightCommandAxis.Axis = value;
			}
		}
		public IControllerButton ButtonController { get { return _controllerButton; } }
		public IControllerAxis AxisController { get { return axis; } }
		/// <summary>
		/// Setting KeyboardKey does not change DefaultKeyboardKey; RestoreDefaults copies the
		/// default back.
		/// </summary>
		public Key KeyboardKey { get { return keyboardKey; } set { keyboardKey = value; } }
		public Key AlternateKeyboardKey { get { return alternateKeyboardKey; } set { alternateKeyboardKey = value; } }
		public bool Repeat { get { return repeat; } set { repeat = value; } }
		/// <summary>
		/// Milliseconds between executions while the key or button is held, when Repeat is on.
		/// </summary>
		public int RepeatFrequency { get { return repeatFrequency; } set { repeatFrequency = value; } }
        public string Name { get { return name; } set { name = value; } }
		/// <summary>
		/// Saved bindings are matched to commands by this name.
		/// </summary>
		public string CommandName { get { return name; } }
		public string Description { get { return description; } set { this.description = value; } }
		public CommandsManager Manager { get { return _manager; } set { _manager = value; } }
		/// <summary>
		/// One modifier for both keys: with it, a key counts only while the modifier is held;
		/// without it, only while no modifier is held.
		/// </summary>
		public Key ModifierKey { get { return modifierKey; } set { modifierKey = value; } }
		public string FriendlyName { get { return friendlyName; } set { friendlyName = value; } }
		public string Group { get { return group; } set { this.group = value; } }
		public Key DefaultKeyboardKey { get { return defaultKeyboardKey; } set { defaultKeyboardKey = value; } }
		public SupportedBindings SupportedBindings { get { return supportedBindings; } set { supportedBindings = value; } }
		public int AxisValue { get { return axisValue; } set { axisValue = value; } }
		public eInputSource InputSource { get { return inputSource; } set { inputSource = value; } }
		/// <summary>
		/// A command that does the same work; the controls setup shows its bindings when this
		/// command has none.
		/// </summary>
		public SimulatorCommand AlternateCommand { get { return alternateCommand; } set { alternateCommand = value; } }

		#endregion Properties	

		#region Event Handlers

		void ButtonPressed(object sender, EventArgs e)
		{
			isPressed = true;
			lastTime = Environment.TickCount64;
			if (Pressed != null) Pressed();
			Execute();
		}

		void ButtonRepeated(object sender, EventArgs e)
		{
			if (repeat) Execute();
		}

		void ButtonReleased(object sender, EventArgs e)
		{
			isPressed = false;
			if (Released != null) Released();
		}

		#endregion Event Handlers

		#region Methods

		public void Execute(CommandParameter[] parameters = null)
		{
			executing = true;
			if (Executing != null) Executing(parameters);
			if (_manager != null) _manager.NotifyCommandExecuted(this);
		}

		/// <summary>
		/// Repeats a held command every RepeatFrequency milliseconds.
		/// </summary>
		internal void Update(float dt)
		{
			if (isPressed && Environment.TickCount64 - lastTime >= repeatFrequency)
			{
				lastTime = Environment.TickCount64;
				ButtonRepeated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads the keys, then the axis, which raises AxisValueChanged with the raw value and dt
		/// when it moves, and updates the flight axis of a flight command.
		/// </summary>
		internal void Update(InputDevices devices, float dt)
		{
			keyboard = devices.Keyboard;
			bool wasDown = keyDown;
			keyDown = false;
			CheckKey(keyboardKey);
			CheckKey(alternateKeyboardKey);
			if (keyDown && !wasDown) ButtonPressed(this, EventArgs.Empty);
			if (!keyDown && wasDown) ButtonReleased(this, EventArgs.Empty);
			if (axis != null)
			{
				AxisValue = axis.Value;
				if (axisValue != lastAxisValue)
				{
					lastAxisValue = axisValue;
					if (AxisValueChanged != null) AxisValueChanged(axisValue, dt);
				}
			}
			if (flightCommandAxis != null) flightCommandAxis.Update(dt);
			Update(dt);
		}

		internal void UpdateCompleted()
		{
			executing = false;
		}

		private void CheckKey(Key keyboardKey)
		{
			if (keyboard == null || keyboardKey == Key.None || !keyboard.KeyPressed(keyboardKey)) return;
			if (modifierKey == Key.None ? !keyboard.PressedKeys.Any(k => k.IsModifierKey) : keyboard.KeyPressed(modifierKey)) keyDown = true;
		}

		public CommandSettings Save()
		{
			CommandSettings settings = new CommandSettings { CommandName = name, KeyboardKey = keyboardKey, AlternateKey = alternateKeyboardKey, ModifierKey = modifierKey };
			if (_controllerButton != null)
			{
				settings.ButtonControllerDeviceID = _controllerButton.Controller.Name;
				settings.ButtonControllerObjectName = _controllerButton.Name;
			}
			if (axis != null)
			{
				settings.AxisControllerDeviceID = axis.Controller.Name;
				settings.AxisControllerObjectName = axis.Name;
			}
			if (flightCommandAxis != null)
			{
				settings.DeadZone = flightCommandAxis.DeadZone;
				settings.Sensitivity = flightCommandAxis.Sensitivity;
				settings.Invert = flightCommandAxis.Inverse;
			}
			return settings;
		}

		/// <summary>
		/// The saved button and axis are looked up on the device by controller and object name; one
		/// whose controller is not connected is left unbound.
		/// </summary>
		public void Load(IControllerDevice device, CommandSettings settings)
		{
			keyboardKey = settings.KeyboardKey;
			alternateKeyboardKey = settings.AlternateKey;
			modifierKey = settings.ModifierKey;
			var controllers = device == null ? Enumerable.Empty<IController>() : device.Controllers;
			ControllerButton = controllers.Where(c => c.Name == settings.ButtonControllerDeviceID && c.Buttons != null)
				.SelectMany(c => c.Buttons).FirstOrDefault(b => b.Name == settings.ButtonControllerObjectName);
			Axis = controllers.Where(c => c.Name == settings.AxisControllerDeviceID && c.Axes != null)
				.SelectMany(c => c.Axes).FirstOrDefault(a => a.Name == settings.AxisControllerObjectName);
			if (flightCommandAxis != null)
			{
				flightCommandAxis.DeadZone = settings.DeadZone;
				flightCommandAxis.Sensitivity = settings.Sensitivity;
				flightCommandAxis.Inverse = settings.Invert;
			}
		}

		/// <summary>
		/// Takes the command's button and axis off; its keys stay.
		/// </summary>
		public void UnBindCommand(IControllerDevice device)
		{
			ControllerButton = null;
			Axis = null;
		}

		/// <summary>
		/// Back to the default key, no alternate key, modifier, button or axis, and for a flight
		/// command the axis of the same name on the device (the game pad's and the tilt's axes are
		/// named Pitch, Roll and Yaw) with no dead zone, a sensitivity of 1 and no inversion.
		/// </summary>
		public void RestoreDefaults(IControllerDevice device)
		{
			keyboardKey = defaultKeyboardKey;
			alternateKeyboardKey = Key.None;
			modifierKey = Key.None;
			UnBindCommand(device);
			if (flightCommandAxis != null)
			{
				if (device != null)
				{
					Axis = device.Controllers.Where(c => c.Axes != null).SelectMany(c => c.Axes).FirstOrDefault(a => a.Name == name);
				}
				flightCommandAxis.DeadZone = 0;
				flightCommandAxis.Sensitivity = 1f;
				flightCommandAxis.Inverse = false;
			}
		}

		public override string ToString()
		{
			return friendlyName ?? name;
		}

		#endregion Methods
	}
}
