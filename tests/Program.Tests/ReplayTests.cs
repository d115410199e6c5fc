/*
 * Starts flights through FlightTests.Load, steps the core at 60 frames per second and ends each
 * flight with EndFlight. The first test records, replays, seeks and resumes from the replay
 * manager's key frames. The second checks the per-second states behind Reset15SecondsAgo. The
 * third starts a flight from a saved situation through an uninitialised game object. The last
 * compares the landing analyser's record with the load factor measured on the touchdown frame.
 * Tests that change global settings or pages restore them in finally blocks.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The flight's recording, its replay and its rewind, through the simulator core.
    /// </summary>
    public class ReplayTests
    {
        /// <summary>
        /// One frame at 60 Hz; every Update in this file uses it.
        /// </summary>
        const float Frame = 1 / 60f;

        [Fact]
        public void ReplayPassesThroughTheRecordedFramesAndFliesOnFromAPoint()
        {
            var core = FlightTests.Load(new Situation());
            var throttle = core.FlightCommands.ThrottleAxis;
            // With Override off, the throttle follows its axis. AdditionalValue tops it up to
            // full, so Value is 1 whenever the user's input is live.
            throttle.Override = false;
            throttle.AdditionalValue = 1 - throttle.AxisValue;
            var replay = core.ReplayManager;
            int recorded = 0;
            // Counts key-frame events, which must match the frames kept in the session.
            replay.RecordKeyFrame += (sender, e) => recorded++;
            FlightTests.Fly(core, 10);
            var frames = replay.CurrentSession.KeyFrames;
            // middle is the index of the middle key frame, for example 50 for 101 frames or 49 for
            // 100.
            int count = frames.Count, middle = (count - 1) / 2;
            // 10 s of flight must give about 100 key frames, roughly ten per second.
            Assert.InRange(count, 99, 101);
            Assert.Equal(count, recorded);

            // Played back at 1x the aircraft goes through the recorded frames in order.
            replay.Play(1);
            var positions = frames.Select(f => f.AircraftState.Transformation.Translation).ToList();
            int last = 0;
            // 5 s of playback is 300 frames.
            for (int i = 0; i < 5 / Frame; i++)
            {
                core.Update(Frame);
                // The key-frame index never goes backwards at 1x.
                Assert.True(replay.CurrentIndex >= last);
                last = replay.CurrentIndex;
                // The expected position is interpolated between the current and next key frame by
                // KeyFrameRatio. The aircraft must be within 5 cm of it.
                var expected = Vector3.Lerp(positions[last], positions[replay.NextKeyFrame.Index], replay.KeyFrameRatio);
                Assert.True(Vector3.Distance(expected, core.Aircraft.Physics.Transform.Translation) < 0.05f);
            }
            // After 5 s at ten frames per second, playback should be near frame 50.
            Assert.InRange(last, 48, 51);

            // Seeking to half shows the middle frame; flying on from there drops the rest.
            replay.SetProgress(0.5f, true);
            Assert.Equal(middle, replay.CurrentIndex);
            Assert.True(Vector3.Distance(positions[replay.CurrentIndex], core.Aircraft.Physics.Transform.Translation) < 0.05f);
            // After the seek the replay speed is zero.
            Assert.Equal(0f, replay.FinalReplaySpeed);
            // Switching back to recording drops every key frame after the current one, leaving
            // middle + 1.
            replay.PlayState = PlayState.Record;
            Assert.Equal(middle + 1, frames.Count);
            // The throttle has not been overridden by playback, so the user's full throttle
            // applies again once flying resumes.
            Assert.False(throttle.Override);
            FlightTests.Fly(core, 1);
            // One more second adds about ten frames to the truncated session.
            Assert.InRange(frames.Count, middle + 10, middle + 11);
            Assert.Equal(1f, throttle.Value);
            core.EndFlight();
        }

        [Fact]
        public void RewindAfterTwentySecondsGoesBackFifteen()
        {
            var core = FlightTests.Load(new Situation { StartAltitude = 500, StartSpeed = 50 });
            var aircraft = core.Aircraft;
            // The throttle is held at 0.8 for the whole run before the rewind.
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.8f;
            SavedAircraftState at5 = null;
            // A state is kept each second: by 20.5 s, the one of 20 s is in.
            for (int i = 1; i <= 20.5f / Frame; i++)
            {
                core.Update(Frame);
                if (i == 300) at5 = aircraft.SaveState();
            }
            // The throttle is changed just before rewinding, so reading 0.8 afterwards shows the
            // rewind restored the throttle as well.
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.2f;
            aircraft.Reset15SecondsAgo();
            // Position must match the 5 s state within 1 m, and velocity within 0.5 m/s.
            Assert.True(Vector3.Distance(at5.Transformation.Translation, aircraft.Physics.Transform.Translation) < 1f);
            Assert.True(Vector3.Distance(at5.VelocityVector, aircraft.Physics.LinearVelocity) < 0.5f);
            Assert.Equal(0.8f, core.FlightCommands.ThrottleAxis.Value, 2);
            core.EndFlight();
        }
    
        [Fact]
        public void SavedSituationStartsTheFlightAsItWasSaved()
        {
            // Both settings are restored in finally, whatever the outcome.
            string kept = LocalSettings.Instance.SharedSituation, keptName = LocalSettings.Instance.SituationPersistencyString;
            try
            {
                new UIManager(null);
                LocalSettings.Instance.SituationPersistencyString = "Solo";
                LocalSettings.Instance.SharedSituation = new Situation { StartAltitude = 300, StartHeading = 90, StartSpeed = 45 }.Serialize();
                // A game that was never run: starting a flight only sets the next page.
                var game = (InfiniteRunwayGame)RuntimeHelpers.GetUninitializedObject(typeof(InfiniteRunwayGame));
                // A "Live" state must not lead to a loading page.
                game.LoadAppState("Live");
                PageManager.Update(0);
                Assert.IsNotType<LoadingPage>(PageManager.CurrentPage);

                // The "Solo" state, matching the persistency string set above, starts a flight
                // from the shared situation.
                game.LoadAppState("Solo");
                PageManager.Update(0);
                var page = Assert.IsType<LoadingPage>(PageManager.CurrentPage);
                while (!page.Core.Initialized) page.Update(Frame);
                page.Update(Frame);
                var state = page.Core.Aircraft.State;
                Assert.Equal(90f, state.HeadingTrue, 0);
                Assert.InRange(state.AltitudeAGL, 299f, 301f);
                Assert.Equal(45f, page.Core.Aircraft.Physics.LinearVelocity.Length(), 0);
            }
            finally
            {
                LocalSettings.Instance.SharedSituation = kept;
                LocalSettings.Instance.SituationPersistencyString = keptName;
                // A blank page replaces the loading page so later tests start from a neutral page.
                PageManager.ResetPage(new PageBase());
                PageManager.Update(0);
            }
        }
    
        [Fact]
        public void LandingIsMeasuredAtTouchdown()
        {
            // A windy landing from 20 m at 35 speed.
            var core = FlightTests.Load(new Situation { FlightConditionsId = (int)FlightConditionsType.Windy, StartAltitude = 20, StartSpeed = 35 });
            var analyzer = core.FlightAnalyzer;
            var aircraft = core.Aircraft;
            float touchdownG = 0;
            int frames = 0;
            // The loop stops on the frame the analyser records a landing, or gives up after 1200
            // frames (20 s).
            while (analyzer.Landings.Count == 0 && frames++ < 20 / Frame)
            {
                var before = aircraft.State.WorldVelocityVector;
                core.Update(Frame);
                // The change in world velocity per frame, minus gravity, is the specific force.
                var force = (aircraft.State.WorldVelocityVector - before) / Frame - UserAircraft.Gravity;
                // Its component along the body's up axis, divided by 9.81, is the load factor in
                // g. The value left after the loop belongs to the touchdown frame.
                touchdownG = Vector3.Dot(force, aircraft.Physics.Transform.Up) / 9.81f;
            }
            var landing = Assert.Single(analyzer.Landings);
            // The g of the touchdown frame, and the wind of 8 m/s from 270 across runway 30 (298).
            Assert.Equal(touchdownG, landing.GForces, 3);
            Assert.True(landing.GForces > 1.2f);
            // The crosswind in knots is 8 × sin 28° × 1.943844 ≈ 8 × 0.4695 × 1.9438 ≈ 7.30 kn.
            // The factor converts m/s to knots.
            Assert.Equal(8 * System.Math.Sin(MathHelper.ToRadians(28)) * 1.943844, landing.CrossWindComponent, 2);
            Assert.Equal("30/12", landing.Runway.Name);
            core.EndFlight();
        }
    }
}
