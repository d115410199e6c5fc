using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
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
            Fly(core, 120);
            Assert.True(autopilot.Enabled);
            Assert.InRange(state.AltitudeMSL * 3.28084f, alt0 + 450, alt0 + 550);
            Assert.InRange(Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(state.HeadingMagnetic - autopilot.TargetHeading))), 0, MathHelper.ToRadians(3));
            core.EndFlight();
        }
    }
}
