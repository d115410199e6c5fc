/*
 * Checks the aircraft systems in two ways: through flights loaded with FlightTests.Load and
 * stepped at a fixed 60 Hz frame, and through a few units built directly. Fly turns seconds into a
 * count of frames. Press sends a key through a command's binding the way a single press and
 * release would. ForwardSpeed projects the velocity onto the nose direction, so a negative value
 * means the aircraft is moving backwards. Each flight test calls EndFlight at its end, while the
 * input service and the pushback event are static and shared by every test.
 */
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The aircraft's systems, lights, tug, spoilers, reversers and autopilot in flights run
    /// headless through the simulator core: aircraft 0 is the Cessna 172, 3 the A321.
    /// </summary>
    public class SystemsTests
    {
        /// <summary>
        /// One frame at 60 Hz, about 0.0167 s.
        /// </summary>
        const float Frame = 1 / 60f;

        static void Fly(InfiniteRunwayCore core, float seconds)
        {
            // Steps while i is below seconds / Frame, so about seconds × 60 frames run; the exact
            // count depends on how the float quotient rounds.
            for (int i = 0; i < seconds / Frame; i++) core.Update(Frame);
        }

        /// <summary>
        /// A key pressed and let go, through its command's binding.
        /// </summary>
        static void Press(SimulatorCommand command, Keys key)
        {
            var input = InputService.Instance;
            input.Keyboard.Update(new KeyboardState(key));
            command.Update(input.FlightCommands.InputDevices, 1f);
            command.UpdateCompleted();
            input.Keyboard.Update(new KeyboardState());
            command.Update(input.FlightCommands.InputDevices, 1f);
            command.UpdateCompleted();
        }

        static float ForwardSpeed(UserAircraft aircraft)
        {
            // Dot product with the forward unit vector: positive when the aircraft moves nose
            // first, negative when it rolls backwards.
            return Vector3.Dot(aircraft.State.WorldVelocityVector, aircraft.Physics.Transform.Forward);
        }

        [Fact]
        public void MasterSwitchOffTurnsEveryLoadOff()
        {
            var core = FlightTests.Load(new Situation());
            var systems = (G1000AircraftSystems)core.Aircraft.Systems;
            // Half a second lets the powered systems come on before the master switch is thrown.
            Fly(core, 0.5f);
            Assert.True(systems.PFD.IsOn && systems.Gyroscope.IsOn && systems.TCAS.IsOn);
            Assert.Contains(systems.Lights, l => l.Intensity > 0);
            systems.IsMasterSwitchOn = false;
            Fly(core, 0.1f);
            Assert.False(systems.PFD.IsOn || systems.MFD.IsOn || systems.Gyroscope.IsOn || systems.TCAS.IsOn);
            Assert.All(systems.Lights, l => Assert.Equal(0, l.Intensity));
            // With the master switch off, nothing draws load through it.
            Assert.Equal(0, systems.MasterSwitch.ElectricalLoad);
            core.EndFlight();
        }

        [Fact]
        public void StoppedEngineGivesNoThrust()
        {
            var core = FlightTests.Load(new Situation { StartAltitude = 500, StartSpeed = 50 });
            var engine = core.Aircraft.Systems.Engines[0];
            // Throttle is forced to full without any input, and 2 s lets the thrust build above
            // 1000.
            core.FlightCommands.ThrottleAxis.OverrideValue = 1;
            Fly(core, 2);
            Assert.True(engine.Thrust > 1000);
            engine.Stop();
            Fly(core, 0.1f);
            Assert.Equal(EngineState.Off, engine.State);
            Assert.Equal(0, engine.Thrust);
            core.EndFlight();
        }

        [Fact]
        public void LightKeyLightsItsLight()
        {
            var core = FlightTests.Load(new Situation());
            var systems = core.Aircraft.Systems;
            // There may be several lights named Landing, and every one is checked.
            var landing = systems.Lights.Where(l => l.Name == "Landing").ToArray();
            Fly(core, 0.1f);
            Assert.All(landing, l => Assert.Equal(0, l.Intensity));
            Press(InputService.Instance.CommandsManager.LandingLightsCommand, Keys.L);
            Fly(core, 0.1f);
            Assert.True(core.Aircraft.State.LandingLights);
            Assert.All(landing, l => Assert.Equal(1, l.Intensity));
            core.EndFlight();
        }

        [Fact]
        public void PushbackMovesTheAircraftBackwardsUntilStopped()
        {
            var core = FlightTests.Load(new Situation());
            int stopped = 0;
            EventHandler onStopped = (s, e) => stopped++;
            // The event is static, so the handler is removed again before the asserts.
            PushbackSystem.PushbackStopped += onStopped;
            Fly(core, 1);
            var start = core.Aircraft.State.Position;
            // The first press starts the pushback. After 8 s the speed should sit within 0.2 of
            // PushbackSpeed backwards, and the aircraft should be more than 5 units behind its
            // start along its own forward axis.
            Press(InputService.Instance.CommandsManager.PushbackCommand, Keys.U);
            Fly(core, 8);
            Assert.InRange(ForwardSpeed(core.Aircraft), -PushbackSystem.PushbackSpeed - 0.2f, -PushbackSystem.PushbackSpeed + 0.2f);
            Assert.True(Vector3.Dot(core.Aircraft.State.Position - start, core.Aircraft.Physics.Transform.Forward) < -5);
            // The second press stops it; 6 s lets the aircraft come to rest and raise
            // PushbackStopped exactly once.
            Press(InputService.Instance.CommandsManager.PushbackCommand, Keys.U);
            Fly(core, 6);
            PushbackSystem.PushbackStopped -= onStopped;
            Assert.Equal(1, stopped);
            Assert.Equal(PushbackState.Stopped, PushbackSystem.PushbackState);
            Assert.InRange(ForwardSpeed(core.Aircraft), -0.1f, 0.1f);
            core.EndFlight();
        }

        [Fact]
        public void ExtendedSpoilersLoseLift()
        {
            var core = FlightTests.Load(new Situation { AircraftId = 3, StartAltitude = 1000, StartSpeed = 110 });
            // The lift and drag of the flap sections are compared before and after the spoilers
            // extend.
            var sections = core.Aircraft.Wings.SelectMany(w => w.Sections).Where(s => s.ControlSurfaceType == eSections.Flaps).ToArray();
            Fly(core, 0.5f);
            float lift = sections.Sum(s => s.LiftForce), drag = sections.Sum(s => s.CurrentDragForce);
            // Extension is commanded directly, and 1.2 s lets the spoilers reach the extended
            // position.
            core.Aircraft.State.SpoilersCommandState = SpoilerCommandState.Extended;
            Fly(core, 1.2f);
            Assert.Equal(SpoilersPosition.Extended, core.Aircraft.State.SpoilersPosition);
            // Lift must drop below 60% and drag must rise more than threefold: for example, a lift
            // of 10000 before must end under 6000.
            Assert.True(sections.Sum(s => s.LiftForce) < lift * 0.6f);
            Assert.True(sections.Sum(s => s.CurrentDragForce) > drag * 3);
            core.EndFlight();
        }

        [Fact]
        public void ReverseThrustPushesBackwards()
        {
            var core = FlightTests.Load(new Situation { AircraftId = 3 });
            Fly(core, 1);
            // The reverser is engaged before the throttle goes up, so full throttle drives the
            // aircraft backwards; after 6 s the forward speed must be below −2.
            Press(InputService.Instance.CommandsManager.ReverseThrust, Keys.R);
            core.FlightCommands.ThrottleAxis.OverrideValue = 1;
            Fly(core, 6);
            Assert.True(core.Aircraft.State.ReverseThrustState);
            Assert.True(ForwardSpeed(core.Aircraft) < -2, "speed " + ForwardSpeed(core.Aircraft));
            core.EndFlight();
        }

        [Fact]
        public void AutopilotHoldsHeadingAndClimbsToTheSetAltitude()
        {
            var core = FlightTests.Load(new Situation { StartAltitude = 600, StartSpeed = 50 });
            var state = core.Aircraft.State;
            var autopilot = core.Aircraft.Systems.Autopilot;
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.8f;
            Fly(core, 1);
            // Engaged with no mode set, it holds the heading and altitude, taking the controls
            // where they stand.
            float pitch = core.FlightCommands.PitchAxis.Value, roll = core.FlightCommands.RollAxis.Value;
            // Z is bound to the autopilot toggle.
            Press(InputService.Instance.CommandsManager.AutopilotToggleCommand, Keys.Z);
            Assert.True(state.IsAutopilotOn && autopilot.EnableHeading && autopilot.EnableAltitude);
            Fly(core, 2 * Frame);
            // Two frames later both axes must still match their earlier values to two decimals, so
            // engaging caused no jump in the controls.
            Assert.Equal(pitch, core.FlightCommands.PitchAxis.Value, 2);
            Assert.Equal(roll, core.FlightCommands.RollAxis.Value, 2);
            // 3.28084 feet per metre; the targets and checks below are in feet.
            float altitude = state.AltitudeMSL * 3.28084f;
            // The target is 90 degrees right of the current heading and may exceed 360; the
            // heading check below wraps the difference.
            autopilot.TargetHeading = state.HeadingMagnetic + 90;
            autopilot.TargetAltitude = altitude + 500;
            autopilot.TargetClimbRate = 8;
            autopilot.TargetSpeed = 100;
            autopilot.EnableClimbRate = autopilot.EnableSpeed = true;
            // Two minutes for the turn and a 500 ft climb at the set climb rate.
            Fly(core, 120);
            Assert.True(autopilot.Enabled);
            // Altitude must end within 50 ft of the target.
            Assert.InRange(state.AltitudeMSL * 3.28084f, altitude + 450, altitude + 550);
            // The difference is wrapped into −π..π before the 3 degree check, so a heading of 359
            // against a target of 1 counts as 2 degrees.
            Assert.InRange(Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(state.HeadingMagnetic - autopilot.TargetHeading))), 0, MathHelper.ToRadians(3));
            Press(InputService.Instance.CommandsManager.AutopilotToggleCommand, Keys.Z);
            // Disengaging must also release the pitch and roll overrides the autopilot held.
            Assert.False(autopilot.Enabled || core.FlightCommands.PitchAxis.Override || core.FlightCommands.RollAxis.Override);
            core.EndFlight();
        }

        [Fact]
        public void FlightControlsOpenTheAutopilotAndSystemsPages()
        {
            var page = TestUi.Show(new LoadingPage(PlayMode.SinglePlayer, new Situation { StartAltitude = 1000, StartSpeed = 50 }));
            while (!page.Core.Initialized) page.Update(Frame);
            page.Update(Frame);
            page.Update(Frame);
            // Buttons are looked up afresh on every call, because the grid's contents change as
            // pages open and close.
            Func<string, Button> button = text => TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == text);
            TestUi.Tap(button("Autopilot"));
            page.Update(Frame);
            Assert.Single(TestUi.Find<AutopilotPage>(page.mainGrid));
            // The button reads Autopilot OFF while the autopilot is disengaged, and tapping it
            // engages the autopilot.
            TestUi.Tap(button("Autopilot OFF"));
            Assert.True(page.Core.Aircraft.Systems.Autopilot.Enabled);
            TestUi.Tap(button("Back"));
            page.Update(Frame);
            TestUi.Tap(button("Systems"));
            page.Update(Frame);
            // Opening Systems adds no FlightControlsPageBase to the grid, yet its Landing lights
            // button can still be tapped.
            Assert.Empty(TestUi.Find<FlightControlsPageBase>(page.mainGrid));
            TestUi.Tap(button("Landing lights"));
            Assert.True(page.Core.Aircraft.Systems.LightSwitches[(int)LightType.Landing].IsSwitchOn);
            page.Destroy();
        }

        [Fact]
        public void PidControllerTermsAndLimits()
        {
            // Proportional term only: the error 10 − 4 = 6 times Kp 2 gives 12, which is inside
            // ±100.
            var pid = new PIDController { Parameters = new PIDControllerDefinition { Kp = 2, MaxOutput = 100, MinOutput = -100 }, TargetValue = 10, CurrentValue = 4 };
            pid.Reset();
            pid.Update(0.1f);
            Assert.Equal(12, pid.Output, 3);
            // Lowering MaxOutput to 5 clamps that same 12 to 5.
            pid.Parameters.MaxOutput = 5;
            pid.Update(0.1f);
            Assert.Equal(5, pid.Output, 3);

            pid = new PIDController { Parameters = new PIDControllerDefinition { Ki = 1, MaxI = 10, MaxOutput = 100, MinOutput = -100 }, TargetValue = 1 };
            pid.Reset();
            for (int i = 0; i < 11; i++) pid.Update(0.1f);
            Assert.Equal(1, pid.I, 3);
            pid.Parameters.MaxI = 0.5f;
            pid.Update(0.1f);
            Assert.Equal(0.5f, pid.I, 3);
        }

        [Fact]
        public void BatteryGivesItsChargeToTheLoad()
        {
            // A 35 Ah battery feeding a load of 280 is expected to lose 10 Ah over the 3600
            // one-second updates, leaving 25/35 ≈ 71.4%.
            var battery = new Battery(null) { AmpsHr = 35 };
            battery.AddPoweredSubSystem(new ElectricalPoweredSubSystem(null) { ElectricalLoad = 280 });
            // One update before the timed loop; the hour being measured is the loop's 3600 steps.
            battery.Update(1);
            for (int second = 0; second < 3600; second++) battery.Update(1);
            Assert.Equal(25 / 35f * 100, battery.PercentageRemaining, 1);
        }

        [Fact]
        public void GpwsCallsEachAltitudeOnceWhileDescending()
        {
            var core = FlightTests.Load(new Situation { AircraftId = 3 });
            Fly(core, 0.1f);
            var gpws = ((GenericJetAircraftSystems)core.Aircraft.Systems).GPWS;
            var state = core.Aircraft.State;
            var callouts = new System.Collections.Generic.List<GPWSAdvisoryCallouts>();
            // Expected calls are OneThousand at 990, FiveHundred at 499, TwoHundred at 120, Fifty
            // at 45, and TwoHundred again at 190 after the climb to 320. The returns to 990, 1000
            // and 480 after short climbs call nothing.
            foreach (float feet in new[] { 1200f, 1100, 990, 800, 700, 990, 1010, 1000, 520, 499, 510, 480, 120, 45, 320, 250, 190 })
            {
                // Feet are divided by 3.28084, the same factor this file uses for feet elsewhere.
                state.AltitudeAGL = feet / 3.28084f;
                gpws.Update(Frame);
                if (gpws.AdvisoryCallout != GPWSAdvisoryCallouts.None) callouts.Add(gpws.AdvisoryCallout);
            }
            Assert.Equal(new[] { GPWSAdvisoryCallouts.OneThousand, GPWSAdvisoryCallouts.FiveHundred, GPWSAdvisoryCallouts.TwoHundred, GPWSAdvisoryCallouts.Fifty, GPWSAdvisoryCallouts.TwoHundred }, callouts);
            core.EndFlight();
        }
    }
}
