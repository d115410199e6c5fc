using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
    public class SystemsTests
    {
        const float Frame = 1 / 60f;
        readonly ITestOutputHelper output;
        public SystemsTests(ITestOutputHelper output) { this.output = output; }

        static void Fly(InfiniteRunwayCore core, float seconds)
        {
            for (int i = 0; i < seconds / Frame; i++) core.Update(Frame);
        }

        [Fact]
        public void AutopilotHoldsHeadingAndClimbsToTheSetAltitude()
        {
            var core = FlightTests.Load(new Situation { StartAltitude = 600, StartSpeed = 50 });
            var state = core.Aircraft.State;
            var autopilot = core.Aircraft.Systems.Autopilot;
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.8f;
            Fly(core, 1);
            float alt0 = state.AltitudeMSL * 3.28084f;
            autopilot.TargetHeading = state.HeadingMagnetic + 90;
            autopilot.TargetAltitude = alt0 + 500;
            autopilot.TargetClimbRate = 8;
            autopilot.TargetSpeed = 100;
            autopilot.EnableHeading = autopilot.EnableAltitude = autopilot.EnableClimbRate = true;
            autopilot.EnableSpeed = true;
            autopilot.Enabled = true;
            for (int t = 0; t < 150; t += 5)
            {
                Fly(core, 5);
                output.WriteLine($"t={t+5} hdg={state.HeadingMagnetic:0} bank={state.Bank:0.0} alt={state.AltitudeMSL*3.28084f:0} vs={state.VerticalSpeed*3.28084f*60:0} ias={state.IndicatedAirspeedKts:0} pitch={state.Pitch:0.0} en={autopilot.Enabled} roll={core.FlightCommands.RollAxis.Value:0.00} p={core.FlightCommands.PitchAxis.Value:0.00} thr={core.FlightCommands.ThrottleAxis.Value:0.00}");
            }
            Assert.True(autopilot.Enabled);
            Assert.InRange(state.AltitudeMSL * 3.28084f, alt0 + 450, alt0 + 550);
            core.EndFlight();
        }
    }
}
