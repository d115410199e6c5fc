/*
 * Covers device input and on-screen output: accelerometer tilt and a game controller are fed
 * through Feed and GCController.Connect and read back through InputService updates; the debug page
 * is checked in a live flight; then the graph buffer and system messages. Shared settings,
 * bindings and singletons changed by a test are put back in finally blocks, so a failing assertion
 * does not leave them changed for the tests that follow.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Alvatec.Framework;
using Alvatec.Inputs;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Core.Utils;
using CoreMotion;
using GameController;
using Microsoft.Xna.Framework;
using UIKit;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The device's tilt and game controllers (fed through their stand-ins), the debug page with
    /// its graphs, and the messages shown to the person.
    /// </summary>
    public class DeviceTests
    {
        const float Frame = 1 / 60f;

        [Fact]
        public void TiltRollsTheAircraftOnlyWithTiltToFlyOn()
        {
            InputService input = InputTests.Input();
            // Resets the Roll binding, so that tilt is what drives the roll axis here.
            input.CommandsManager.ResetAxis(input.CommandsManager.GetAxisCommand("Roll"));
            Accelerometer.Current.IsSupported = true;
            try
            {
                Settings.ButtonEnableMotions = true;
                input.Update(0.02f);
                // Held about level, then tilted 15 degrees to the right: a sixth of the way to 90.
                UIAccelerometer.SharedAccelerometer.Feed(0.01, -1, 0);
                input.Update(0.02f);
                UIAccelerometer.SharedAccelerometer.Feed(0.27, -0.96, 0);
                input.Update(0.02f);
                Assert.Equal(15f / 90f, input.FlightCommands.RollAxis.Value, 2);

                // With motions off, the next update brings roll back to exactly zero.
                Settings.ButtonEnableMotions = false;
                input.Update(0.02f);
                Assert.Equal(0f, input.FlightCommands.RollAxis.Value);
            }
            finally
            {
                Settings.ButtonEnableMotions = false;
                Accelerometer.Current.IsSupported = false;
            }
        }

        [Fact]
        public void GamePadStickMovesItsBoundAxis()
        {
            InputService input = InputTests.Input();
            var pad = new GCController { Gamepad = new GCGamepad() };
            // Connecting the controller first lets CreateDevice find it and build its
            // iOSGamePadController.
            GCController.Connect(pad);
            var device = new JoystickDevice();
            FlightCommandAxis pitch = input.CommandsManager.GetAxisCommand("Pitch");
            try
            {
                device.CreateDevice(IntPtr.Zero);
                iOSGamePadController gamePad = device.Controllers.OfType<iOSGamePadController>().Single();
                // The gamepad exposes exactly three axes, in this order.
                Assert.Equal(new[] { "Yaw", "Pitch", "Roll" }, gamePad.Axes.Select(a => a.Name));
                input.CommandsManager.UpdateAxisBinding("Pitch", gamePad.Axes.Single(a => a.Name == "Pitch"));
                pad.Gamepad.LeftThumbstick.Down.Value = 1f;
                input.Update(0.02f);
                // With Pitch bound to the gamepad's pitch axis, the left stick held fully down
                // gives a pitch of 1, to three decimal places.
                Assert.Equal(1f, input.FlightCommands.PitchAxis.Value, 3);
            }
            finally
            {
                // Disconnects the pad, destroys the device and restores the Pitch binding.
                GCController.Connect(pad, false);
                device.Destroy();
                input.CommandsManager.ResetAxis(pitch);
            }
        }

        [Fact]
        public void DebugPageShowsInFlightWhenAskedAndItsButtonsAddAirplanesAndWind()
        {
            // Set before the page is built, so that the flight page includes the debug controls.
            Settings.ShowDebug = true;
            var page = TestUi.Show(new LoadingPage(PlayMode.SinglePlayer, new Situation()));
            try
            {
                while (!page.Core.Initialized) page.Update(Frame);
                // Two more updates after initialisation lay out the debug page, so the wind button
                // has a width.
                page.Update(Frame);
                page.Update(Frame);
                var buttons = TestUi.Find<Button>(page.mainGrid);
                Button wind = buttons.Single(b => b.Text == "Wind test");
                Assert.True(wind.IsVisible && wind.Bounds.Width > 0);

                TestUi.Tap(buttons.Single(b => b.Text == "All at nearest airport"));
                // The button adds one aircraft for each entry managed by AircraftManager, next to
                // the one already flying.
                Assert.Equal(1 + AircraftManager.Instance.Aircrafts.Count, page.Core.AircraftList.Count);
                TestUi.Tap(wind);
                Assert.Equal(8f, page.Core.Atmosphere.WindSpeed);
            }
            finally
            {
                Settings.ShowDebug = false;
                page.Destroy();
            }
        }

        [Fact]
        public void GraphKeepsItsLatestValuesOnePerPixel()
        {
            var graph = new GraphicItem("Airspeed", new Rectangle(0, 0, 3, 64), Color.Yellow);
            foreach (float value in new[] { 1f, 2f, 3f, 4f })
                graph.AddValue(value);
            // A graph 3 pixels wide keeps three values, so the fourth pushes the oldest out.
            Assert.Equal(new[] { 2f, 3f, 4f }, graph.Data);
        }

        [Fact]
        public void SystemMessageIsShownOverThePage()
        {
            // A game object built without running its constructor is swapped in as Instance by
            // reflection; the running instance is put back in finally.
            var game = (InfiniteRunwayGame)RuntimeHelpers.GetUninitializedObject(typeof(InfiniteRunwayGame));
            PropertyInfo instance = typeof(InfiniteRunwayGame).GetProperty("Instance");
            object running = instance.GetValue(null);
            instance.SetValue(null, game);
            try
            {
                SystemMessaging.Send("Low fuel", "Warning", TimeSpan.FromSeconds(5), MessageType.Warning);
                FieldInfo shown = typeof(InfiniteRunwayGame).GetField("temporaryMessage", BindingFlags.NonPublic | BindingFlags.Instance);
                // The private temporaryMessage field joins the title and the text as "title:
                // text".
                Assert.Equal("Warning: Low fuel", shown.GetValue(game));
            }
            finally
            {
                instance.SetValue(null, running);
            }
        }
    }
}
