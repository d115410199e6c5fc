/*
 * The single input system of the program. It owns the keyboard and joystick devices and a list of
 * simulator commands. Each frame it first attaches controllers that were queued from any thread,
 * then updates the devices, then lets each flight and simulator command read them. It also
 * forwards device button events to two static events. Bindings are stored as one protobuf file
 * next to the command list: defaults are put on first and the saved file is applied over them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using ProtoBuf;
using Alvatec.Inputs;

namespace Alvatec.InfiniteRunway.Core
{
	public class InputService : IInputService
	{
		/// <summary>
		/// The settings path is derived from CommandListPath. For example, ".../list.csv" becomes
		/// ".../InputSettings.pbf", and "cmds.csv" becomes "cmdsInputSettings.pbf". A path with
		/// neither piece is used unchanged.
		/// </summary>
		private const string InputSettingsFilename = "InputSettings.pbf";
		List<SimulatorCommand> _commands;
		private KeyboardDevice keyboard;
		private IControllerDevice _joystickDevice;
		InputSettings inputSettings;
		FlightCommands flightCommands;
		MouseDevice mouseDevice;
		/// <summary>
		/// Both static events start with an empty handler, so they can be raised without a null
		/// check.
		/// </summary>
		public static event EventHandler ButtonPressed = delegate { };
		public static event EventHandler DeviceListUpdated = delegate { };
		bool disableCommands;
		static InputService instance;

		public IEnumerable<SimulatorCommand> Commands
		{
			get
			{
				return this._commands;
			}
		}
		public FlightCommands FlightCommands
		{
			get
			{
				return this.flightCommands;
			}
			set
			{
				this.flightCommands = value;
			}
		}

		/// <summary>
		/// The simulator commands and their bindings, which the controls setup edits.
		/// </summary>
		public CommandsManager CommandsManager
		{
			get;
			private set;
		}

		public KeyboardDevice Keyboard
		{
			get
			{
				return this.keyboard;
			}
			set
			{
				this.keyboard = value;
			}
		}

		public IControllerDevice JoystickDevice
		{
			get
			{
				return this._joystickDevice;
			}
			set
			{
				this._joystickDevice = value;
			}
		}
		public MouseDevice MouseDevice
		{
			set
			{
				this.mouseDevice = value;
			}
		}

		public bool DisableCommands
		{
			get
			{
				return this.disableCommands;
			}
			set
			{
				this.disableCommands = value;
			}
		}
		public static InputService Instance
		{
			private set
			{
				InputService.instance = value;
			}
			get
			{
				return InputService.instance;
			}
		}

		/// <summary>
		/// The input system lives as long as the program: the controls setup edits it before any
		/// flight and every flight reads it. The first call builds it (the devices, the flight axes
		/// and the simulator commands, all registered), puts every command on its defaults and then
		/// applies the saved bindings over them; later calls return the same one.
		/// </summary>
		public static InputService Initialize(IntPtr handle)
		{
			// The constructor sets Instance itself, so after this block instance is the new
			// service. Any later call skips the block and returns that service.
			if (InputService.instance == null)
			{
				InputService inputService = new InputService(handle);
				inputService.flightCommands = new FlightCommands();
				inputService.flightCommands.InputDevices = new InputDevices { Keyboard = inputService.keyboard, Joystick = inputService._joystickDevice };
				// The flight axes go into the command list first, so RestoreDefaults and
				// LoadSettings reach them as well.
				foreach (FlightCommandAxis axis in inputService.flightCommands.Axes)
				{
					inputService.RegisterCommand(axis.SimulatorCommand);
				}
				inputService.CommandsManager = new CommandsManager();
				inputService.CommandsManager.Initialize();
				// Defaults come first and the saved file second. A command with no saved entry
				// keeps its defaults, and a missing file leaves every command on defaults.
				inputService.RestoreDefaults();
				inputService.LoadSettings();
			}
			return InputService.instance;
		}

		public void SaveSettings()
		{
			this.inputSettings = new InputSettings();
			List<CommandSettings> settings = new List<CommandSettings>();
			// Only Flight and Simulator commands are saved, flight ones into the first list and
			// simulator ones into the second. A command of any other source is not written.
			foreach (SimulatorCommand current in this._commands)
			{
				if (current.InputSource == eInputSource.Flight)
				{
					settings.Add(current.Save());
				}
			}
			this.inputSettings.FlightCommands = settings;
			settings = new List<CommandSettings>();
			foreach (SimulatorCommand current in this._commands)
			{
				if (current.InputSource == eInputSource.Simulator)
				{
					settings.Add(current.Save());
				}
			}
			this.inputSettings.SimulatorCommands = settings;
			try
			{
				// The path is read through the static instance, not this, so Initialize must have
				// built the service first.
				string path = InputService.instance.flightCommands.CommandListPath;
				if (path.IndexOf("list.csv") != -1)
				{
					path = path.Replace("list.csv", InputService.InputSettingsFilename);
				}
				else
				{
					if (path.IndexOf(".csv") != -1)
					{
						path = path.Replace(".csv", InputService.InputSettingsFilename);
					}
				}
				// File.Delete does not throw when the file is absent. The settings are serialized
				// into memory first and then copied into the new file.
				File.Delete(path);
				Stream dest = File.Create(path);
				Stream source = new MemoryStream();
				Serializer.Serialize<InputSettings>(source, this.inputSettings);
				SandboxHelper.Copy(source, dest);
				source.Close();
				dest.Close();
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("MSG: " + ex.Message);
				System.Console.WriteLine("STK: " + ex.StackTrace);
			}
		}
		public void LoadSettings()
		{
			try
			{
				// Any failure while opening or reading the file falls to the outer catch, which
				// sets inputSettings to null. A failure while applying is caught on its own, so
				// the loaded settings are kept even if binding them fails part way.
				string path = InputService.instance.flightCommands.CommandListPath;
				if (path.IndexOf("list.csv") != -1)
				{
					path = path.Replace("list.csv", InputService.InputSettingsFilename);
				}
				else
				{
					if (path.IndexOf(".csv") != -1)
					{
						path = path.Replace(".csv", InputService.InputSettingsFilename);
					}
				}
				Stream src = File.OpenRead(path);
				Stream destination = new MemoryStream();
				SandboxHelper.Copy(src, destination);
				// The copy leaves the memory stream at its end, so it is rewound before
				// Deserialize reads it.
				destination.Seek(0L, SeekOrigin.Begin);
				InputSettings inputSettings = Serializer.Deserialize<InputSettings>(destination);
				src.Close();
				destination.Close();
				this.inputSettings = inputSettings;
				try
				{
					this.ApplySettings();
				}
				catch (Exception ex)
				{
					System.Console.WriteLine("MSG: " + ex.Message);
					System.Console.WriteLine("STK: " + ex.StackTrace);
				}
			}
			catch (Exception)
			{
				this.inputSettings = null;
			}
		}
		public InputService(IntPtr handle)
		{
			// Instance is set before anything else, so Initialize's null check and the static
			// reads in SaveSettings and LoadSettings find this object.
			InputService.Instance = this;
			this._commands = new List<SimulatorCommand>();
			this.keyboard = new KeyboardDevice();
			try
			{
				JoystickDevice joystickDevice = new JoystickDevice();
				// Joystick button presses are forwarded to both static events, DeviceListUpdated
				// and ButtonPressed.
				joystickDevice.ButtonPressed += OnDeviceListUpdated;
				joystickDevice.ButtonPressed += OnButtonPressed;
				// The device is stored only after CreateDevice returns. If the block throws, the
				// remaining steps, including the keyboard's CreateDevice, are skipped and only the
				// log line records it.
				joystickDevice.CreateDevice(handle);
				this._joystickDevice = joystickDevice;
				this.keyboard.CreateDevice(handle);
				this.keyboard.ButtonPressed += OnDeviceListUpdated;
				this.keyboard.ButtonPressed += OnButtonPressed;
			}
			catch (Exception)
			{
				Logger.Log("DirectInput is not installed");
			}
		}
		private void ApplySettings()
		{
			if (this.inputSettings == null)
			{
				Logger.Log("No Input Settings");
				return;
			}
			if (this.inputSettings.FlightCommands != null)
			{
				// Every saved entry is compared with every command of the same source. If two
				// entries share a command's name, Load runs for each of them in file order.
				foreach (SimulatorCommand current in
					from command in this.Commands
					where command.InputSource == eInputSource.Flight
					select command)
				{
					foreach (CommandSettings settings in this.inputSettings.FlightCommands)
					{
						if (settings.CommandName == current.CommandName)
						{
							current.Load(this._joystickDevice, settings);
						}
					}
				}
			}
			else
			{
				Logger.Log("No Flight Command Settings");
			}
			if (this.inputSettings.SimulatorCommands != null)
			{
				foreach (SimulatorCommand current in
					from command in this.Commands
					where command.InputSource == eInputSource.Simulator
					select command)
				{
					foreach (CommandSettings settings in this.inputSettings.SimulatorCommands)
					{
						if (settings.CommandName == current.CommandName)
						{
							current.Load(this._joystickDevice, settings);
						}
					}
				}
			}
			else
			{
				Logger.Log("No Simulator Command Settings");
			}
		}
		public void RegisterCommand(SimulatorCommand command)
		{
			this._commands.Add(command);
		}

		/// <summary>
		/// A concurrent queue, so SetController can be called from any thread while Update drains
		/// it on the update thread.
		/// </summary>
		readonly System.Collections.Concurrent.ConcurrentQueue<IController> controllersToSet = new System.Collections.Concurrent.ConcurrentQueue<IController>();

		/// <summary>
		/// Makes a controller that a program outside feeds the one that flies, from any thread: at
		/// the next update it joins the joystick device (once), and each flight axis takes its axis
		/// of the same name.
		/// </summary>
		public void SetController(IController controller)
		{
			this.controllersToSet.Enqueue(controller);
		}

		/// <summary>
		/// A hat goes with its controller; nothing reads a hat's direction yet.
		/// </summary>
		public void SetController(IControllerPOV pov)
		{
			if (pov.Controller != null)
			{
				this.SetController(pov.Controller);
			}
		}

		private void SetQueuedControllers()
		{
			IController controller;
			while (this.controllersToSet.TryDequeue(out controller))
			{
				// The Contains check means a controller set many times joins the joystick device
				// only once.
				if (!this._joystickDevice.Controllers.Contains(controller))
				{
					this._joystickDevice.AddDevice(controller);
				}
				foreach (FlightCommandAxis axis in this.flightCommands.Axes)
				{
					// Axes are matched by name. With a network joystick, for example, a flight
					// axis named "Roll" takes the axis called "Roll", while its "Z" axis is bound
					// only if some flight axis is named "Z".
					IControllerAxis controllerAxis = controller.Axes.FirstOrDefault(a => a.Name == axis.Name);
					// An axis already bound to this flight axis is skipped, so requeueing the same
					// controller does not unbind and rebind it.
					if (controllerAxis != null && axis.SimulatorCommand.AxisController != controllerAxis)
					{
						this.AssignAxis(axis.SimulatorCommand, controllerAxis);
					}
				}
			}
		}
		private void AssignButton(SimulatorCommand command, IControllerButton controllerButton)
		{
			// Every command that held this button is unbound first, so the button ends up driving
			// only the command being assigned.
			this.RemovePreviousButtonAssignment(controllerButton);
			SimulatorCommands.AssignButton(command, controllerButton);
		}
		public void AssignAxis(SimulatorCommand command, IControllerAxis controllerAxis)
		{
			// Every command that held this axis is unbound first, so one axis is not shared by two
			// commands.
			this.RemovePreviousAxisAssignment(controllerAxis);
			SimulatorCommands.AssignAxis(command, controllerAxis);
		}
		public void AssignKey(SimulatorCommand command, Key key, bool alternate)
		{
			// The keyboard device has a single controller, which First returns. Keys are assigned
			// without removing any earlier holder of the same key.
			if (alternate)
			{
				SimulatorCommands.AssignKey(command, this.keyboard.Controllers.First(), eAssignmentType.Alternate, key);
				return;
			}
			SimulatorCommands.AssignKey(command, this.keyboard.Controllers.First(), eAssignmentType.Primary, key);
		}
		private void RemovePreviousButtonAssignment(IControllerButton controllerButton)
		{
			foreach (SimulatorCommand current in this._commands)
			{
				if (current.ButtonController == controllerButton)
				{
					current.UnBindCommand(this._joystickDevice);
				}
			}
		}
		internal void RemovePreviousAxisAssignment(IControllerAxis axis)
		{
			foreach (SimulatorCommand current in this._commands)
			{
				if (current.AxisController == axis)
				{
					current.UnBindCommand(this._joystickDevice);
				}
			}
		}
		public void Update(float dt)
		{
			// Queued controllers are attached before the devices update, so their axes are read in
			// this same frame.
			this.SetQueuedControllers();
			this.flightCommands.InputDevices.Update(dt);
			// With commands disabled the devices still update, but no command reads them and the
			// mouse events are not raised.
			if (!this.disableCommands)
			{
				foreach (SimulatorCommand current in this._commands)
				{
					if (current.InputSource == eInputSource.Flight)
					{
						// Every command gets a fixed factor of 1, whatever the value of dt.
						current.Update(this.flightCommands.InputDevices, 1f);
					}
					// Commands of any source other than Flight or Simulator are never updated.
					if (current.InputSource == eInputSource.Simulator)
					{
						current.Update(this.flightCommands.InputDevices, 1f);
					}
				}
				this.OnDeviceUpdate();
			}
		}
		public void UpdateCompleted()
		{
			// Uses the same source filter as Update, so every command that was updated is also
			// completed.
			if (!this.disableCommands)
			{
				foreach (SimulatorCommand current in this._commands)
				{
					if (current.InputSource == eInputSource.Flight)
					{
						current.UpdateCompleted();
					}
					if (current.InputSource == eInputSource.Simulator)
					{
						current.UpdateCompleted();
					}
				}
			}
		}
		internal void Destroy()
		{
			// Stopping the joystick device also stops the motion readings and clears its
			// controller list.
			if (this._joystickDevice != null)
			{
				this._joystickDevice.Destroy();
			}
			if (this.keyboard != null)
			{
				this.keyboard.Destroy();
			}
		}
		internal void OnDeviceUpdate()
		{
			if (this.mouseDevice != null)
			{
				MouseDeviceButtonState mouseLeftButton = this.mouseDevice.MouseLeftButton;
				if (mouseLeftButton != null)
				{
					if (mouseLeftButton.IsPressed)
					{
						InputService.ButtonPressed(this.mouseDevice, null);
					}
					// DeviceListUpdated is raised on every update in which the left button reads
					// Released, not only when it changes to released.
					if (mouseLeftButton.State == eButtonState.Released)
					{
						InputService.DeviceListUpdated(mouseLeftButton, null);
					}
				}
			}
		}
		internal void RestoreDefaults()
		{
			foreach (SimulatorCommand current in this._commands)
			{
				// Flight and simulator commands both reset against the joystick device; commands
				// of other sources keep whatever binding they have.
				if (current.InputSource == eInputSource.Flight)
				{
					current.RestoreDefaults(this._joystickDevice);
				}
				if (current.InputSource == eInputSource.Simulator)
				{
					current.RestoreDefaults(this._joystickDevice);
				}
			}
		}
		/// <summary>
		/// Static forwarders, so device events can be attached without holding an instance.
		/// </summary>
		static void OnDeviceListUpdated(object sender, EventArgs e)
		{
			InputService.DeviceListUpdated(sender, e);
		}
		static void OnButtonPressed(object sender, EventArgs e)
		{
			InputService.ButtonPressed(sender, e);
		}
	}
}
