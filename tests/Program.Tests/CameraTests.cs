/*
 * Drives a headless flight through its camera commands, its per-frame update and touch gestures,
 * and checks which camera is current, where it sits relative to the aircraft and how wide its
 * field of view is. Each test loads its own flight core and ends it, or destroys its page, when it
 * is done. Touch input goes through the static TouchPanelManager, so each gesture is fed as a
 * series of whole touch collections, one call per step of finger movement.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The cameras of a headless flight of the Cessna 172: its groups are the outside cameras
    /// (follow, locked), its onboard cameras and its virtual cockpit.
    /// </summary>
    public class CameraTests
    {
        /// <summary>
        /// One frame at 60 per second, so 600 updates of this make ten simulated seconds.
        /// </summary>
        const float Frame = 1 / 60f;

        [Fact]
        public void NextAndPreviousGoRoundCamerasAndGroupsRaisingCameraChangedOnceEach()
        {
            var core = FlightTests.Load(new Situation());
            var commands = InputService.Instance.CommandsManager;
            int changes = 0;
            // Subscribed before any switch, so the counter sees every CameraChanged raised by the
            // steps below.
            core.CameraChanged += (s, e) => changes++;
            Assert.IsType<FollowCamera>(core.CurrentCamera);

            // Executing goes through the same command objects that bound buttons use; with two
            // outside cameras, Next from the locked camera wraps back to the follow camera.
            commands.NextCameraCommand.Executing(null);
            Assert.IsType<LockedFollowCamera>(core.CurrentCamera);
            commands.NextCameraCommand.Executing(null);
            Assert.IsType<FollowCamera>(core.CurrentCamera);
            commands.PreviousCameraCommand.Executing(null);
            Assert.IsType<LockedFollowCamera>(core.CurrentCamera);
            // Two Nexts and one Previous, one event each: 3.
            Assert.Equal(3, changes);

            // NextCameraContainer moves to the onboard group, whose first camera is "Cockpit";
            // PreviousCamera from the first camera wraps to that group's last, "Tail".
            core.NextCameraContainer();
            Assert.Equal("Cockpit", core.CurrentCamera.Name);
            core.PreviousCamera();
            Assert.Equal("Tail", core.CurrentCamera.Name);
            core.NextCameraContainer();
            Assert.IsType<VirtualCockpitCamera>(core.CurrentCamera);
            // Next from the last group wraps to the outside group, and the test expects it to come
            // back on the camera last current there, the locked one, not on the group's first.
            core.NextCameraContainer();
            Assert.IsType<LockedFollowCamera>(core.CurrentCamera);
            core.PreviousCameraContainer();
            Assert.IsType<VirtualCockpitCamera>(core.CurrentCamera);
            // The 3 earlier changes plus 5 camera or group moves give 8.
            Assert.Equal(8, changes);
            core.EndFlight();
        }

        [Fact]
        public void FollowCameraStaysBehindAndAboveTheTurningAircraft()
        {
            // An airborne start, so that the fixed roll input below makes the aircraft bank and
            // turn instead of sitting on the ground.
            var core = FlightTests.Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            // OverrideValue holds throttle and roll fixed, so the turn stays steady across all 600
            // frames.
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.7f;
            core.FlightCommands.RollAxis.OverrideValue = 0.2f;
            var start = core.CurrentCamera.Position;
            var heading = core.Aircraft.Physics.Transform.Forward;
            for (int i = 1; i <= 600; i++)
            {
                core.Update(Frame);
                // Checks once per simulated second, on every 60th frame: ten checks in all.
                if (i % 60 != 0) continue;
                var transform = core.Aircraft.Physics.Transform;
                var offset = core.CurrentCamera.Position - transform.Translation;
                // A negative dot with Forward means the camera is behind the aircraft; a positive
                // Y offset means it is above it in world space.
                Assert.True(Vector3.Dot(offset, transform.Forward) < 0, "ahead at " + i);
                Assert.True(offset.Y > 0, "below at " + i);
                Assert.InRange(offset.Length(), 10, 30);
            }
            // Both vectors are unit length, so a dot below 0.9 means the heading has turned by
            // more than about 26 degrees.
            Assert.True(Vector3.Dot(heading, core.Aircraft.Physics.Transform.Forward) < 0.9f, "no turn");
            Assert.True(Vector3.Distance(start, core.CurrentCamera.Position) > 300);
            core.EndFlight();
        }

        /// <summary>
        /// All fingers given here arrive in one collection, as they would in a single frame.
        /// </summary>
        static void Touch(params TouchLocation[] fingers)
        {
            TouchPanelManager.ProcessTouchCollection(fingers);
        }

        [Fact]
        public void GesturesOnTheFlightPageTurnZoomAndResetTheView()
        {
            var page = TestUi.Show(new LoadingPage(PlayMode.SinglePlayer, new Situation()));
            while (!page.Core.Initialized) page.Update(Frame);
            var core = page.Core;

            // A drag to the right swings the follow camera round to the aircraft's left.
            Touch(new TouchLocation(1, TouchLocationState.Pressed, new Vector2(300, 300)));
            // Ten Moved steps of 20 pixels take the finger from 300 to 500 before it lifts.
            for (int x = 320; x <= 500; x += 20)
                Touch(new TouchLocation(1, TouchLocationState.Moved, new Vector2(x, 300)));
            Touch(new TouchLocation(1, TouchLocationState.Released, new Vector2(500, 300)));
            for (int i = 0; i < 120; i++) page.Update(Frame);
            var transform = core.Aircraft.Physics.Transform;
            // A dot with Right below -5 puts the camera more than 5 units to the aircraft's left
            // once 120 frames have let it settle.
            Assert.True(Vector3.Dot(core.CurrentCamera.Position - transform.Translation, transform.Right) < -5);

            // Two fingers spreading zoom the cockpit in, no narrower than 20 degrees.
            core.SetCurrentCameraContainer(typeof(VirtualCockpitCamera));
            Assert.Equal(60, core.CurrentCamera.FieldOfView);
            Touch(new TouchLocation(1, TouchLocationState.Pressed, new Vector2(400, 300)), new TouchLocation(2, TouchLocationState.Pressed, new Vector2(600, 300)));
            // The fingers go from 200 apart to 800 apart, far enough that the zoom would pass 20
            // degrees were it not held there; the check below compares to one decimal place.
            for (int d = 10; d <= 300; d += 10)
                Touch(new TouchLocation(1, TouchLocationState.Moved, new Vector2(400 - d, 300)), new TouchLocation(2, TouchLocationState.Moved, new Vector2(600 + d, 300)));
            Touch(new TouchLocation(1, TouchLocationState.Released, new Vector2(100, 300)), new TouchLocation(2, TouchLocationState.Released, new Vector2(900, 300)));
            for (int i = 0; i < 120; i++) page.Update(Frame);
            Assert.Equal(20, core.CurrentCamera.FieldOfView, 1);

            // A double tap returns it to 60 degrees.
            TestUi.Tap(new Vector2(500, 300));
            TestUi.Tap(new Vector2(500, 300));
            for (int i = 0; i < 120; i++) page.Update(Frame);
            Assert.Equal(60, core.CurrentCamera.FieldOfView, 1);
            page.Destroy();
        }
    }
}
