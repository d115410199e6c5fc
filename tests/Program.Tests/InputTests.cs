/*
 * Tests key and stick bindings on the shared InputService. Input creates the service on first use,
 * with AppDataRoot pointing at a new temporary folder so that its bindings file is written there,
 * and clears every axis override on each call. Keys sets a keyboard state and runs one command
 * update; Stick finds or adds a network joystick controller with a Y axis that the test can move.
 * Each test rebinds commands or axes and then puts back the handler, binding or defaults it
 * changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvatec.Input;
using Alvatec.Inputs;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Program.Tests
{
    public class InputTests
    {
        /// <summary>
        /// The program's input system, built once, with its bindings file in a folder of the tests.
        /// </summary>
        internal static InputService Input()
        {
            if (InputService.Instance == null)
            {
                string appData = FileSystem.AppDataRoot;
                // Only the service's setup sees the temporary folder; the old root is restored
                // right after.
                FileSystem.AppDataRoot = Directory.CreateTempSubdirectory("input").FullName;
                InputService.Initialize(IntPtr.Zero);
                FileSystem.AppDataRoot = appData;
            }
            // Overrides left on by other tests would hide the input values checked here, so they
            // are cleared each time.
            foreach (FlightCommandAxis axis in InputService.Instance.FlightCommands.Axes)
                axis.Override = false;
            return InputService.Instance;
        }

        /// <summary>
        /// A stick as the network feeds one: the test sets its axis.
        /// </summary>
        static NetworkJoystickAxis Stick(InputService input)
        {
            // The stick made by an earlier call is reused, so repeated calls do not add more
            // controllers.
            var stick = input.JoystickDevice.Controllers.OfType<NetworkJoystickController>().FirstOrDefault(c => c.Axes[0].Name == "Y");
            if (stick == null)
            {
                stick = new NetworkJoystickController();
                stick.Axes = new List<IControllerAxis> { new NetworkJoystickAxis(stick) { Controller = stick, Name = "Y", Index = 1 } };
                input.JoystickDevice.AddDevice(stick);
            }
            return (NetworkJoystickAxis)stick.Axes[0];
        }

        static void Keys(InputService input, SimulatorCommand command, params Keys[] keys)
        {
            // One input frame: the new keyboard state, a command update of one second, and
            // UpdateCompleted to close the frame.
            input.Keyboard.Update(new KeyboardState(keys));
            command.Update(input.FlightCommands.InputDevices, 1f);
            command.UpdateCompleted();
        }

        [Fact]
        public void BoundKeyDrivesItsCommand()
        {
            InputService input = Input();
            SimulatorCommand gear = input.CommandsManager.LandingGear;
            int executed = 0;
            var handler = gear.Executing;
            gear.Executing = p => executed++;
            // The gear's default key is G.
            Assert.Equal("G", input.CommandsManager.Commands[gear]);

            // false sets the primary binding; true, as in BindingsSurviveSaveAndLoad, sets the
            // alternate.
            input.CommandsManager.UpdateConfiguration(gear, false, Key.LeftControl, (Key)Microsoft.Xna.Framework.Input.Keys.F3);
            Assert.Equal("LeftControl + F3", input.CommandsManager.Commands[gear]);
            // F3 alone does not match a binding that also needs LeftControl.
            Keys(input, gear, Microsoft.Xna.Framework.Input.Keys.F3);
            Assert.Equal(0, executed);
            Keys(input, gear, Microsoft.Xna.Framework.Input.Keys.LeftControl, Microsoft.Xna.Framework.Input.Keys.F3);
            // Holding the keys for a second frame adds nothing, so a command fires once per press.
            Keys(input, gear, Microsoft.Xna.Framework.Input.Keys.LeftControl, Microsoft.Xna.Framework.Input.Keys.F3);
            Assert.Equal(1, executed);
            Keys(input, gear);
            // Releasing the keys and pressing them again fires the command a second time.
            Keys(input, gear, Microsoft.Xna.Framework.Input.Keys.LeftControl, Microsoft.Xna.Framework.Input.Keys.F3);
            Assert.Equal(2, executed);

            // Resetting the command brings back G, which fires it a third time.
            input.CommandsManager.ResetCommand(gear);
            Keys(input, gear);
            Keys(input, gear, Microsoft.Xna.Framework.Input.Keys.G);
            Assert.Equal(3, executed);
            // The original handler goes back, so later users of this command are unaffected.
            gear.Executing = handler;
        }

        [Fact]
        public void HeldControlKeyMovesItsAxisWithinItsLimits()
        {
            InputService input = Input();
            FlightCommandAxis throttle = input.FlightCommands.ThrottleAxis;
            SimulatorCommand down = input.CommandsManager.ThrottleDownCommand;
            // Three separate presses of the throttle-down key at zero must leave the throttle at
            // its lower limit of 0.
            for (int i = 0; i < 3; i++)
            {
                Keys(input, down, Microsoft.Xna.Framework.Input.Keys.PageDown);
                Keys(input, down);
            }
            input.Update(0.02f);
            Assert.Equal(0f, throttle.Value);
            Assert.Equal(0f, throttle.AxisValue);
            // A single press of the throttle-up key then raises the throttle by 0.05.
            Keys(input, input.CommandsManager.ThrottleUpCommand, Microsoft.Xna.Framework.Input.Keys.PageUp);
            input.Update(0.02f);
            Assert.Equal(0.05f, throttle.Value, 3);
            // Offsetting AdditionalValue by the axis value brings the throttle back to zero for
            // later tests.
            throttle.AdditionalValue = -throttle.AxisValue;
        }

        [Fact]
        public void StickAxisReachesItsFlightAxisThroughDeadZoneSensitivityAndInversion()
        {
            InputService input = Input();
            NetworkJoystickAxis stick = Stick(input);
            input.CommandsManager.UpdateAxisBinding("Pitch", stick);
            FlightCommandAxis pitch = input.CommandsManager.GetAxisCommand("Pitch");
            Assert.Equal("Networked Y", input.CommandsManager.AxisCommands["Pitch"]);
            // The numbers below fit a dead zone of 10% of full travel, with the rest rescaled to
            // 0–1: 3000 of 32767 (about 9%) gives 0, and 55% gives (0.55 − 0.1) / 0.9 = 0.5.
            pitch.DeadZone = 10;
            pitch.Sensitivity = 1f;
            pitch.Inverse = false;
            Func<int, float> read = value =>
            {
                // Each read sets the raw stick value and runs a full input frame, Update followed
                // by UpdateCompleted.
                stick.Value = value;
                input.Update(0.02f);
                input.UpdateCompleted();
                return input.FlightCommands.PitchAxis.Value;
            };

            Assert.Equal(1f, read(32767), 3);
            Assert.Equal(0f, read(3000));
            Assert.Equal(0.5f, read((int)(0.55f * 32767)), 3);
            pitch.Inverse = true;
            // Inversion flips the sign to −0.5.
            Assert.Equal(-0.5f, read((int)(0.55f * 32767)), 3);
            pitch.Sensitivity = 3f;
            // With a sensitivity of 3 the same input reaches the −1 limit.
            Assert.Equal(-1f, read((int)(0.55f * 32767)), 3);

            // Cleared, the axis shows None and ignores even full deflection.
            input.CommandsManager.ClearAxis(pitch);
            Assert.Equal("None", input.CommandsManager.AxisCommands["Pitch"]);
            Assert.Equal(0f, read(32767));
            input.CommandsManager.ResetAxis(pitch);
        }

        [Fact]
        public void BindingsSurviveSaveAndLoad()
        {
            InputService input = Input();
            CommandsManager commands = input.CommandsManager;
            NetworkJoystickAxis stick = Stick(input);
            // true sets LeftShift + Q as the alternate for flaps down; the primary binding stays
            // LeftShift + F7.
            commands.UpdateConfiguration(commands.FlapsDown, true, Key.LeftShift, (Key)Microsoft.Xna.Framework.Input.Keys.Q);
            commands.UpdateAxisBinding("Roll", stick);
            FlightCommandAxis roll = commands.GetAxisCommand("Roll");
            roll.DeadZone = 15;
            roll.Sensitivity = 2f;
            roll.Inverse = true;
            input.SaveSettings();

            // Restoring the defaults must undo all of this before loading: Roll goes back to the
            // accelerometer and flaps down has no alternate.
            input.RestoreDefaults();
            Assert.Equal("Accelerometer Roll", commands.AxisCommands["Roll"]);
            Assert.False(commands.IsSimulatorAlternateCommandAssigned(commands.FlapsDown));
            input.LoadSettings();

            Assert.Equal("LeftShift + Q", commands.AlternateCommands[commands.FlapsDown]);
            Assert.Equal("LeftShift + F7", commands.Commands[commands.FlapsDown]);
            // Loading must bind the very same stick object again, with its dead zone, sensitivity
            // and inversion.
            Assert.Same(stick, roll.SimulatorCommand.AxisController);
            Assert.Equal(15, roll.DeadZone);
            Assert.Equal(2f, roll.Sensitivity);
            Assert.True(roll.Inverse);
            // The settings file sits in the same folder as the command list.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(input.FlightCommands.CommandListPath), "InputSettings.pbf")));
            // Defaults are saved again, so the file holds no bindings from this test.
            input.RestoreDefaults();
            input.SaveSettings();
        }
    }
}
