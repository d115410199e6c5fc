/*
 * Sets up the simulator's input commands and exposes their bindings for the controls screen.
 * CreateSimulatorCommands passes every command through Create, which fills in defaults and
 * registers it with InputService.Instance. Only registered commands appear in the Commands and
 * AlternateCommands views, which are rebuilt from the input service on every read. The
 * flight-control commands act through Step, which writes an axis's AdditionalValue. Every
 * configuration method changes a command or an axis through the input service and then calls
 * SaveSettings, so an edit persists without a separate save.
 */
using System.Collections.Generic;
using System.Linq;
using Alvatec.Input;
using Alvatec.Inputs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// The commands with their default keys, and the bindings as the controls setup shows and
	/// edits them. Every change of a binding is saved at once.
	/// </summary>
	public partial class CommandsManager
	{
		#region Commands

		/// <summary>
		/// Creates every command and registers it with the input service. The control commands
		/// move the flight axes step by step while their key is held; the others do their work
		/// through the handlers that the simulator and the aircraft put on them.
		/// </summary>
		void CreateSimulatorCommands()
		{
			FlightCommands flightCommands = InputService.Instance.FlightCommands;
			// While held, these run every 50 ms, about 20 steps a second, each moving 0.05; the
			// sign of the step, not the key, sets the direction.
			rollLeftCommand = Create("RollLeft", "Roll Left", "Flight Controls", Keys.Left, 50, p => Step(flightCommands.RollAxis, -0.05f));
			rollRightCommand = Create("RollRight", "Roll Right", "Flight Controls", Keys.Right, 50, p => Step(flightCommands.RollAxis, 0.05f));
			// PitchUp is bound to the Down arrow and steps the axis positive; PitchDown is bound
			// to the Up arrow and steps it negative.
			pitchUpCommand = Create("PitchUp", "Pitch Up", "Flight Controls", Keys.Down, 50, p => Step(flightCommands.PitchAxis, 0.05f));
			pitchDownCommand = Create("PitchDown", "Pitch Down", "Flight Controls", Keys.Up, 50, p => Step(flightCommands.PitchAxis, -0.05f));
			throttleUpCommand = Create("ThrottleUp", "Throttle Up", "Engine", Keys.PageUp, 50, p => Step(flightCommands.ThrottleAxis, 0.05f));
			throttleDownCommand = Create("ThrottleDown", "Throttle Down", "Engine", Keys.PageDown, 50, p => Step(flightCommands.ThrottleAxis, -0.05f));
			// With repeat 0, one press centres roll, pitch and yaw; throttle and trim stay as they
			// are.
			resetControlSurfacesCommand = Create("ResetControlSurfaces", "Center Controls", "Flight Controls", Keys.NumPad5, 0, p =>
			{
				// A step of minus the current value targets 0. If Minimum is 0 or less, the clamp
				// keeps 0 and AdditionalValue becomes -AxisValue, so AxisValue 0.4 gives -0.4.
				Step(flightCommands.RollAxis, -flightCommands.RollAxis.AxisValue);
				Step(flightCommands.PitchAxis, -flightCommands.PitchAxis.AxisValue);
				Step(flightCommands.YawAxis, -flightCommands.YawAxis.AxisValue);
			});
			// Trim moves 0.01 per repeat, a fifth of the control step.
			elevatorTrimUpCommand = Create("ElevatorTrimUp", "Elevator Trim Up", "Trim", Keys.End, 50, p => Step(flightCommands.ElevatorTrimAxis, 0.01f));
			elevatorTrimDownCommand = Create("ElevatorTrimDown", "Elevator Trim Down", "Trim", Keys.Home, 50, p => Step(flightCommands.ElevatorTrimAxis, -0.01f));

			// The commands from here on get no Executing handler, so a press does nothing until
			// other code attaches one; Keys.None gives a command no default key.
			setCockpitCameraCommand = Create("SetCockpitCamera", "Cockpit Camera", "Cameras", Keys.F10);
			setVirtualCockpitCameraCommand = Create("SetVirtualCockpitCamera", "Virtual Cockpit Camera", "Cameras", Keys.F9);
			setTowerCameraCommand = Create("SetTowerCamera", "Tower Camera", "Cameras", Keys.F12);
			setOnboardCameraCommand = Create("SetOnboardCamera", "Onboard Camera", "Cameras", Keys.None);
			setFlyByCameraCommand = Create("SetFlyByCamera", "Fly-By Camera", "Cameras", Keys.None);
			setFollowCameraCommand = Create("SetFollowCamera", "Follow Camera", "Cameras", Keys.F11);
			nextCameraCommand = Create("NextCamera", "Next Camera", "Cameras", Keys.C);
			previousCameraCommand = Create("PreviousCamera", "Previous Camera", "Cameras", Keys.X);
			// Camera moves repeat every 20 ms, faster than the 50 ms of the flight controls.
			cameraMoveLeft = Create("CameraMoveLeft", "Camera Left", "Cameras", Keys.NumPad4, 20);
			cameraMoveRight = Create("CameraMoveRight", "Camera Right", "Cameras", Keys.NumPad6, 20);
			cameraMoveDown = Create("CameraMoveDown", "Camera Down", "Cameras", Keys.NumPad2, 20);
			cameraMoveUp = Create("CameraMoveUp", "Camera Up", "Cameras", Keys.NumPad8, 20);
			cameraMoveHorizontal = Create("CameraMoveHorizontal", "Camera Horizontal", "Cameras", Keys.None);
			// This replaces the Key and Button support set in Create, so these two commands can be
			// bound only to a controller axis; it must come after Create.
			cameraMoveHorizontal.SupportedBindings = SupportedBindings.Axis;
			cameraMoveVertical = Create("CameraMoveVertical", "Camera Vertical", "Cameras", Keys.None);
			cameraMoveVertical.SupportedBindings = SupportedBindings.Axis;
			cameraZoomIn = Create("CameraZoomIn", "Zoom In", "Cameras", Keys.OemPlus, 20);
			cameraZoomOut = Create("CameraZoomOut", "Zoom Out", "Cameras", Keys.OemMinus, 20);

			setCOMFrequenciesCommand = Create("SetCOMFrequencies", "Set COM Frequencies", "ATC", Keys.None);
			toggleATCWindowCommand = Create("ToggleATCWindow", "ATC Window", "ATC", Keys.OemTilde);
			aTCEntry1Command = Create("ATCEntry1", "ATC Entry 1", "ATC", Keys.D1);
			aTCEntry2Command = Create("ATCEntry2", "ATC Entry 2", "ATC", Keys.D2);
			aTCEntry3Command = Create("ATCEntry3", "ATC Entry 3", "ATC", Keys.D3);
			aTCEntry4Command = Create("ATCEntry4", "ATC Entry 4", "ATC", Keys.D4);
			aTCEntry5Command = Create("ATCEntry5", "ATC Entry 5", "ATC", Keys.D5);
			aTCEntry6Command = Create("ATCEntry6", "ATC Entry 6", "ATC", Keys.D6);
			aTCEntry7Command = Create("ATCEntry7", "ATC Entry 7", "ATC", Keys.D7);
			aTCEntry8Command = Create("ATCEntry8", "ATC Entry 8", "ATC", Keys.D8);
			aTCEntry9Command = Create("ATCEntry9", "ATC Entry 9", "ATC", Keys.D9);
			// Entry 10 uses the 0 key, which follows 1 to 9 on the digit row.
			aTCEntry10Command = Create("ATCEntry10", "ATC Entry 10", "ATC", Keys.D0);

			brakesCommand = Create("Brakes", "Brakes", "Aircraft", Keys.B);
			parkingBrakesCommand = Create("ParkingBrakes", "Parking Brakes", "Aircraft", Keys.N);
			flapsDown = Create("FlapsDown", "Flaps Down", "Aircraft", Keys.F7);
			flapsUp = Create("FlapsUp", "Flaps Up", "Aircraft", Keys.F6);
			flapsFullDown = Create("FlapsFullDown", "Flaps Full Down", "Aircraft", Keys.F8);
			flapsFullUp = Create("FlapsFullUp", "Flaps Full Up", "Aircraft", Keys.F5);
			setFlapsState = Create("SetFlapsState", "Set Flaps", "Aircraft", Keys.None);
			spoilers = Create("Spoilers", "Spoilers", "Aircraft", Keys.OemQuestion);
			landingGear = Create("LandingGear", "Landing Gear", "Aircraft", Keys.G);
			pushbackCommand = Create("Pushback", "Pushback", "Aircraft", Keys.U);
			reverseThrust = Create("ReverseThrust", "Reverse Thrust", "Engine", Keys.R);
			taxiLightsCommand = Create("TaxiLights", "Taxi Lights", "Lights", Keys.T);
			landingLightsCommand = Create("LandingLights", "Landing Lights", "Lights", Keys.L);
			strobeLightsCommand = Create("StrobeLights", "Strobe Lights", "Lights", Keys.O);
			beaconLightsCommand = Create("BeaconLights", "Beacon Lights", "Lights", Keys.K);
			navLightsCommand = Create("NavLights", "Nav Lights", "Lights", Keys.J);

			addWaypointsCommand = Create("AddWaypoints", "Add Waypoints", "Navigation", Keys.None);
			clearFlightPlanCommand = Create("ClearFlightPlan", "Clear Flight Plan", "Navigation", Keys.None);
			activateFlightPlanLegCommand = Create("ActivateFlightPlanLeg", "Activate Leg", "Navigation", Keys.None);
			autopilotToggleCommand = Create("AutopilotToggle", "Autopilot", "Autopilot", Keys.Z);
			autopilotSetStateCommand = Create("AutopilotSetState", "Set Autopilot", "Autopilot", Keys.None);
			autopilotSetHeadingCommand = Create("AutopilotSetHeading", "Set Heading", "Autopilot", Keys.None);
			autopilotSetAltitudeCommand = Create("AutopilotSetAltitude", "Set Altitude", "Autopilot", Keys.None);
			autopilotSetVSCommand = Create("AutopilotSetVS", "Set Vertical Speed", "Autopilot", Keys.None);
			autopilotSetSpeedCommand = Create("AutopilotSetSpeed", "Set Speed", "Autopilot", Keys.None);
			autopilotSetHeadingStateCommand = Create("AutopilotSetHeadingState", "Heading Hold", "Autopilot", Keys.None);
			autopilotSetAltitudeStateCommand = Create("AutopilotSetAltitudeState", "Altitude Hold", "Autopilot", Keys.None);
			autopilotSetVSStateCommand = Create("AutopilotSetVSState", "Vertical Speed Hold", "Autopilot", Keys.None);
			autopilotSetSpeedStateCommand = Create("AutopilotSetSpeedState", "Speed Hold", "Autopilot", Keys.None);
			autopilotSetApproachModeStateCommand = Create("AutopilotSetApproachModeState", "Approach Mode", "Autopilot", Keys.None);

			toggleHUD = Create("ToggleHUD", "HUD", "Simulator", Keys.H);
			togglePause = Create("TogglePause", "Pause", "Simulator", Keys.P);
			startRecording = Create("StartRecording", "Start Recording", "Simulator", Keys.None);
			stopRecording = Create("StopRecording", "Stop Recording", "Simulator", Keys.None);
		}

		/// <summary>
		/// A repeat interval of 0 means the command runs once per press; otherwise it runs again
		/// every that many milliseconds while held.
		/// </summary>
		SimulatorCommand Create(string name, string friendlyName, string group, Keys key, int repeatFrequency = 0, System.Action<CommandParameter[]> executing = null)
		{
			SimulatorCommand command = new SimulatorCommand(this)
			{
				Name = name,
				FriendlyName = friendlyName,
				Group = group,
				DefaultKeyboardKey = (Key)key,
				Repeat = repeatFrequency > 0,
				RepeatFrequency = repeatFrequency,
				SupportedBindings = SupportedBindings.Key | SupportedBindings.Button,
			};
			command.Executing = executing;
			// Registration is what puts the command into InputService.Instance.Commands, the
			// source of the Commands and AlternateCommands views.
			InputService.Instance.RegisterCommand(command);
			return command;
		}

		/// <summary>
		/// Moves the keyboard's share of an axis, within the axis's limits.
		/// </summary>
		static void Step(FlightCommandAxis axis, float step)
		{
			// AdditionalValue is set to the distance from AxisValue to the clamped target, not
			// increased. With AxisValue 0.98 and step 0.05, the target 1.03 clamps to 1 and
			// AdditionalValue becomes 0.02. The upper limit is always 1; the lower one is the
			// axis's Minimum.
			axis.AdditionalValue = MathHelper.Clamp(axis.AxisValue + step, axis.Minimum, 1f) - axis.AxisValue;
		}

		#endregion Commands

		#region Configuration

		/// <summary>
		/// The primary binding of each command that has one: its key chord, or else its button.
		/// </summary>
		public Dictionary<SimulatorCommand, string> Commands
		{
			get
			{
				// The keyboard key wins when both are bound. The button branch runs only when the
				// key is None, and IsSimulatorCommandAssigned guarantees a button in that case.
				return InputService.Instance.Commands.Where(IsSimulatorCommandAssigned).ToDictionary(c => c, c =>
					c.KeyboardKey != Key.None ? KeyText(c.ModifierKey, c.KeyboardKey) : c.ButtonController.Controller.Name + " " + c.ButtonController.Name);
			}
		}

		public Dictionary<SimulatorCommand, string> AlternateCommands
		{
			get
			{
				// This uses the same ModifierKey as the primary binding, since a command has one
				// modifier for both keys.
				return InputService.Instance.Commands.Where(IsSimulatorAlternateCommandAssigned).ToDictionary(c => c, c => KeyText(c.ModifierKey, c.AlternateKeyboardKey));
			}
		}

		/// <summary>
		/// The binding of each flight axis by name: the controller and its axis, or "None".
		/// </summary>
		public Dictionary<string, string> AxisCommands
		{
			get
			{
				// Keyed by axis name; ToDictionary throws if two axes share a name.
				return InputService.Instance.FlightCommands.Axes.ToDictionary(a => a.Name, a =>
					a.SimulatorCommand.AxisController == null ? "None" : a.SimulatorCommand.AxisController.Controller.Name + " " + a.SimulatorCommand.AxisController.Name);
			}
		}

		/// <summary>
		/// The flight simulator that feeds a controller over the network, or "None".
		/// </summary>
		public string FlightSimulator
		{
			get
			{
				// Only the first network controller is named; any others are ignored.
				return InputService.Instance.JoystickDevice.Controllers.Where(c => c.DeviceType == InputDeviceType.Network).Select(c => c.Name).FirstOrDefault() ?? "None";
			}
		}

		static string KeyText(Key modifier, Key key)
		{
			// With modifier text M and key text K the result is "M + K"; with Key.None as the
			// modifier it is just "K".
			return modifier == Key.None ? key.Text : modifier.Text + " + " + key.Text;
		}

		public bool IsSimulatorCommandAssigned(SimulatorCommand command)
		{
			return command.KeyboardKey != Key.None || command.ButtonController != null;
		}

		public bool IsSimulatorAlternateCommandAssigned(SimulatorCommand command)
		{
			return command.AlternateKeyboardKey != Key.None;
		}

		/// <summary>
		/// Binds a key, with a modifier or Key.None, as the command's primary or alternate key.
		/// </summary>
		public void UpdateConfiguration(SimulatorCommand command, bool alternate, Key modifier, Key key)
		{
			// The single modifier is set even when the alternate key is bound, so it also changes
			// how the primary key reads.
			command.ModifierKey = modifier;
			InputService.Instance.AssignKey(command, key, alternate);
			InputService.Instance.SaveSettings();
		}

		public void ClearCommand(SimulatorCommand command)
		{
			// Clears both keys and the modifier and removes the controller binding, so the command
			// drops out of both views.
			command.KeyboardKey = Key.None;
			command.AlternateKeyboardKey = Key.None;
			command.ModifierKey = Key.None;
			command.UnBindCommand(InputService.Instance.JoystickDevice);
			InputService.Instance.SaveSettings();
		}

		public void ResetCommand(SimulatorCommand command)
		{
			command.RestoreDefaults(InputService.Instance.JoystickDevice);
			InputService.Instance.SaveSettings();
		}

		public FlightCommandAxis GetAxisCommand(string name)
		{
			// Returns null when no axis has that name, so UpdateAxisBinding needs an existing
			// name, such as a key of AxisCommands.
			return InputService.Instance.FlightCommands.Axes.FirstOrDefault(a => a.Name == name);
		}

		/// <summary>
		/// Binds a controller axis to the named flight axis; any other command loses it.
		/// </summary>
		public void UpdateAxisBinding(string name, IControllerAxis axis)
		{
			InputService.Instance.AssignAxis(GetAxisCommand(name).SimulatorCommand, axis);
			InputService.Instance.SaveSettings();
		}

		public void ResetAxis(FlightCommandAxis axis)
		{
			// Axes are reset and cleared through their SimulatorCommand, the object that holds the
			// binding.
			axis.SimulatorCommand.RestoreDefaults(InputService.Instance.JoystickDevice);
			InputService.Instance.SaveSettings();
		}

		public void ClearAxis(FlightCommandAxis axis)
		{
			axis.SimulatorCommand.UnBindCommand(InputService.Instance.JoystickDevice);
			InputService.Instance.SaveSettings();
		}

		#endregion Configuration
	}
}
