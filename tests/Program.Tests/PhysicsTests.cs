/*
 * Builds a three-wheeled rigid body in a BEPU engine and checks that it settles on flat ground,
 * pitches under an off-centre force without gravity, and stops when braked. CreateEngine sets the
 * step, gravity and optional terrain. CreateAircraft attaches the body to that engine and places
 * it. Run advances the engine frame by frame, then calls the aircraft's Update once with zero time
 * before the assertions read it. Each test builds its own engine, so tests share no state.
 */
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Physics;
using Alvatec.Physics.BEPU;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    public class PhysicsTests
    {
        // A 1000 kg body on a nose wheel and two braked main wheels, the model's origin at ground level.
        private static AircraftPhysics CreateAircraft(BEPUPhysicsEngine engine, float height)
        {
            // Every wheel gets the same suspension, friction and torque; only IsAffectedByBrakes
            // differs, so ApplyBrakes acts on the two main wheels and never on the nose wheel.
            WheelDefinition Wheel(bool braked) => new WheelDefinition
            {
                Radius = 0.3f, SuspensionSpring = 30000, SuspensionDamper = 4000, SuspensionTravel = 0.5f,
                Friction = 0.8f, BrakeTorque = 1, DefaultWheelTorque = 0.02f, IsAffectedByBrakes = braked
            };
            var nose = Wheel(false);
            var left = Wheel(true);
            var right = Wheel(true);
            // Negative Z is forward (Transform.Forward), so the nose wheel is 3 m ahead of the
            // origin and the main wheels are 1 m behind it and 1.5 m to each side.
            nose.Position = new Vector3(0, 0.5f, -3);
            left.Position = new Vector3(-1.5f, 0.5f, 1);
            right.Position = new Vector3(1.5f, 0.5f, 1);
            // The single weight point holds all 1000 kg, 1.5 m above the origin, so a force there
            // of 1000 N gives 1 m/s².
            var configuration = new AircraftConfiguration
            {
                WeightPointDefinitions = new[] { new WeightPointDefinition(new Vector3(0, 1.5f, 0), new Vector3(2, 1, 8), 1000) },
                WheelDefinitions = new[] { nose, left, right },
                CrashForce = 1e6f
            };
            var aircraft = new AircraftPhysics(engine);
            aircraft.Create(null, configuration);
            // The height is the origin's Y: 1 drops the body onto the ground at Y = 0, while 100
            // keeps it clear of everything.
            aircraft.ResetPositionAngleAndVelocity(new Vector3(0, height, 0));
            return aircraft;
        }

        private static BEPUPhysicsEngine CreateEngine(float gravity, bool ground)
        {
            // The time step equals the 1/60 s that Run and the tests pass to Update on every
            // frame.
            var engine = new BEPUPhysicsEngine { TimeStep = 1 / 60f };
            engine.SetGravity(new Vector3(0, -gravity, 0));
            if (ground)
                engine.Meshes = new List<TerrainMesh> { new TerrainMesh(17, 200, Vector3.Zero, position => 0) };
            return engine;
        }

        private static void Run(BEPUPhysicsEngine engine, IAircraftPhysics aircraft, float seconds)
        {
            // This runs seconds × 60 frames, for example 360 updates for 6 s.
            for (int frame = 0; frame < seconds * 60; frame++)
                engine.Update(1 / 60f);
            aircraft.Update(0);
        }

        [Fact]
        public void BodyOnItsWheelsSettlesOnTheGroundAtRest()
        {
            var engine = CreateEngine(9.81f, true);
            var aircraft = CreateAircraft(engine, 1);
            // This counts only the events where a wheel starts touching. Expecting exactly 3 means
            // each wheel touches down once and never bounces clear and lands again.
            var touchdowns = 0;
            foreach (var wheel in aircraft.Wheels)
                wheel.GroundContact += (sender, e) => touchdowns += e.IsColliding ? 1 : 0;

            Run(engine, aircraft, 6);

            Assert.True(aircraft.IsOnGround);
            Assert.All(aircraft.Wheels, wheel => Assert.True(wheel.IsColliding));
            Assert.Equal(3, touchdowns);
            Assert.True(aircraft.LinearVelocity.Length() < 0.01f && aircraft.AngularVelocity.Length() < 0.01f);
            // At rest the origin must sit 0.1–0.3 m above the ground, held up by the compressed
            // suspension.
            Assert.InRange(aircraft.Transform.Translation.Y, 0.1f, 0.3f);
        }

        [Fact]
        public void ForceAheadOfTheCentreOfMassPitchesTheNoseUp()
        {
            // With no gravity and no ground, only the applied force moves the body.
            var engine = CreateEngine(0, false);
            var aircraft = CreateAircraft(engine, 100);
            var lift = new Vector3(0, 1000, 0);
            var nose = new Vector3(0, 1.5f, -4);
            var tail = new Vector3(0, 1.5f, 4);

            for (int frame = 0; frame < 30; frame++)
            {
                // The force is applied again before every step, over 30 frames (0.5 s), 4 m ahead
                // of the centre of mass. It gives 4000 N·m of nose-up torque.
                aircraft.AddLocalForceAtLocalPosition(ref lift, ref nose);
                engine.Update(1 / 60f);
            }
            aircraft.GetLocalPointVelocity(ref nose, out var noseVelocity);
            aircraft.GetLocalPointVelocity(ref tail, out var tailVelocity);

            Assert.True(aircraft.AngularVelocity.X > 0.1f);
            Assert.True(aircraft.Transform.Forward.Y > 0);
            Assert.True(noseVelocity.Y > 0 && tailVelocity.Y < 0);
            // Linear gain: 1000 N / 1000 kg = 1 m/s² for 0.5 s, which gives 0.5 m/s upward, hence
            // the 0.45–0.55 range.
            Assert.InRange(aircraft.LinearVelocity.Y, 0.45f, 0.55f);
        }

        [Fact]
        public void BrakesStopARollingBodyThatOtherwiseRollsOn()
        {
            // After 3 s of settling, the run restarts from the settled transform with 10 passed to
            // ResetPosition, then rolls for 5 s. It returns the remaining speed.
            float SpeedAfterRolling(bool brakes)
            {
                var engine = CreateEngine(9.81f, true);
                var aircraft = CreateAircraft(engine, 1);
                Run(engine, aircraft, 3);
                aircraft.ResetPosition(aircraft.Transform, 10);
                aircraft.ApplyBrakes(brakes);
                Run(engine, aircraft, 5);
                return aircraft.LinearVelocity.Length();
            }

            Assert.True(SpeedAfterRolling(true) < 0.05f);
            // The unbraked run must keep more than 8, so the stop in the braked run comes from the
            // brakes and not from rolling losses.
            Assert.True(SpeedAfterRolling(false) > 8);
        }
    }
}
