/*
 * Runs missions and lessons through their scripts in a loaded flight, checking where each puts the
 * aircraft, when its steps complete and how it scores. Fly loads a flight from a situation and
 * starts a script on it, Run advances the flight and then the script by fixed frames, and End
 * stops the script before the flight ends. ShippedMissions adds the missions found in the content
 * folder when the aircraft's mission set lacks them, so list lookups find them. The script is
 * static on the game, so each test finishes with End or by leaving the flight's page.
 */
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Missions and lessons run as the flight runs them: the flight's page starts the script once
    /// the flight is loaded and updates it and its actions each frame.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// One frame at 60 frames per second, used for every step.
        /// </summary>
        const float Frame = 1 / 60f;

        static InfiniteRunwayCore Fly(Script script, Situation situation)
        {
            var core = FlightTests.Load(situation);
            // The script has to be set before StartScript, which starts whatever script the game
            // holds.
            InfiniteRunwayGame.Script = script;
            InfiniteRunwayGame.StartScript(PlayMode.SinglePlayer);
            return core;
        }

        static void Run(InfiniteRunwayCore core, float seconds, Func<bool> until = null)
        {
            // The loop runs seconds divided by Frame frames, so 1 second gives 60 and Frame gives
            // one; until is checked before each frame and ends the run early once it holds.
            for (int i = 0; i < seconds / Frame && (until == null || !until()); i++)
            {
                // The flight moves first, so the script reads this frame's aircraft state.
                core.Update(Frame);
                InfiniteRunwayGame.UpdateScript(Frame);
            }
        }

        /// <summary>
        /// The missions that ship with the program, which a missions download replaces.
        /// </summary>
        static void ShippedMissions()
        {
            var missions = DI.Aircraft.missions;
            // The presence of the easy smooth landing mission shows the shipped missions are
            // already in the set; otherwise they are read from the Missions folder and merged in
            // without duplicates.
            if (!missions.Any(m => m.Script == "SmoothLandingcriptEasy"))
                missions.UnionWith(LiveIO.FindMissions(System.IO.Path.Combine(FileSystem.ContentRoot, "Missions")));
        }

        static void End(InfiniteRunwayCore core)
        {
            // The script ends before the flight does.
            InfiniteRunwayGame.EndScript();
            core.EndFlight();
        }

        [Fact]
        public void MissionPickedFromTheListFliesItsScriptFromItsSituation()
        {
            ShippedMissions();
            var page = TestUi.Show(new MissionsPage(MissionType.Mission, new Guid("04dca77b-ee4b-5e20-a8b1-c177827cf156")));
            var list = TestUi.Find<ListBox>(page.mainGrid).Single();
            int row = list.Items.FindIndex(m => ((Mission)m).Name == "Smooth landing (easy)");
            // A tap at the centre of the mission's row selects it and shows its description below.
            TestUi.Tap(list.GetItemBounds(row).Center.ToVector2());
            Assert.StartsWith("Land on the runway ahead", TestUi.Find<TextBlock>(page.mainGrid).Single().Text);
            TestUi.Tap(TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == "Fly"));
            PageManager.Update(Frame);
            var loading = Assert.IsType<LoadingPage>(PageManager.CurrentPage);
            while (!loading.Core.Initialized) loading.Update(Frame);
            loading.Update(Frame);
            loading.Update(Frame);
            var script = Assert.IsType<SmoothLandingcriptEasy>(InfiniteRunwayGame.Script);
            var state = loading.Core.Aircraft.State;
            // 1.5 km out on the runway's centreline, 80 m up, lined up with it, the gear down.
            Assert.Equal(script.Situation.Heading, state.HeadingTrue, 1f);
            Assert.InRange(state.AltitudeAGL, 70, 90);
            Assert.Equal(GearState.Down, state.GearState);
            AirportManager.Offset(script.Situation.Latitude, script.Situation.Longitude, loading.Core.ToCoordinate(state.Position), out double east, out double north);
            // Squared offsets up to 25 keep the aircraft within 5 m of the mission's start point.
            Assert.InRange(east * east + north * north, 0, 25);
            Assert.Equal("Land on the runway ahead as softly as you can, on its centreline, and stop in as little runway as you can.", script.Message);
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            // Leaving the flight's page clears the game's script.
            Assert.Null(InfiniteRunwayGame.Script);
        }

        [Fact]
        public void MissionInAnAircraftNotOwnedDoesNotFly()
        {
            InfiniteRunwayGame.Script = null;
            ShippedMissions();
            var page = TestUi.Show(new MissionsPage(MissionType.Mission, new Guid("ad068e98-5b0f-5518-9689-339ffa721007")));
            TestUi.Tap(TestUi.Find<ListBox>(page.mainGrid).Single().GetItemBounds(0).Center.ToVector2());
            TestUi.Tap(TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == "Fly"));
            // With the aircraft not owned, Fly starts no script and only shows a notice.
            Assert.Null(InfiniteRunwayGame.Script);
            Assert.StartsWith("This mission is flown in an aircraft you do not own", TestUi.Find<TextBlock>(page.mainGrid).Single().Text);
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
        }

        /// <summary>
        /// The easy smooth landing mission, the aircraft let down onto the runway 300 m past its
        /// threshold: from a metre up on the centreline, and from 12 m up 15 m to its side.
        /// </summary>
        internal static float Land(float height, float offCentre)
        {
            ShippedMissions();
            var script = new SmoothLandingcriptEasy { MissionID = new Guid("a1aed087-f8c8-5302-8dcc-fee700b9f4f8") };
            var core = Fly(script, new Situation());
            // The flight starts on the first start location, and the landing is set up from that
            // runway's threshold and heading.
            var runway = core.AirportManager.StartLocations[0];
            // The metres per degree of latitude come from an Earth radius of 6,371 km, about
            // 111,195 m per degree.
            double angle = MathHelper.ToRadians(runway.Heading), metersPerDegree = 6371000 * Math.PI / 180;
            // This moves 300 m along the heading and offCentre metres across it: at heading 0,
            // east is offCentre and north is 300; at heading 90, east is 300 and north is
            // -offCentre.
            double east = 300 * Math.Sin(angle) + offCentre * Math.Cos(angle), north = 300 * Math.Cos(angle) - offCentre * Math.Sin(angle);
            // A degree of longitude is shorter by the cosine of the latitude, so the east offset
            // is divided by that too; the aircraft starts at the given height at 30 speed, on the
            // runway heading.
            InfiniteRunwayGame.SetSituation(new SituationStartLocation { Latitude = runway.Latitude + north / metersPerDegree, Longitude = runway.Longitude + east / (metersPerDegree * Math.Cos(MathHelper.ToRadians((float)runway.Latitude))), Heading = runway.Heading, Altitude = height, Speed = 30 }, true);
            core.Aircraft.GearState = GearState.Down;
            core.Aircraft.IsBraking = true;
            // Gear down and brakes on, the aircraft is left to settle and stop for up to 60
            // seconds, or less once the mission completes.
            Run(core, 60, () => script.IsCompleted);
            Assert.True(script.IsCompleted);
            End(core);
            return script.Score;
        }

        [Fact]
        public void SoftTouchdownOnTheCentrelineScoresHigherThanAHardOneOffIt()
        {
            // The soft landing is from 0.2 m on the centreline; the hard one is from 1.5 m and 15
            // m off it.
            float soft = Land(0.2f, 0), hard = Land(1.5f, 15);
            Assert.True(soft > 600, "soft " + soft + " hard " + hard);
            Assert.True(soft > hard + 100, soft + " against " + hard);
        }

        [Fact]
        public void DebugTestScriptHasTheAutopilotFlyToItsPlaceAndLetsGoThere()
        {
            var target = new Coordinate(37.635, -122.407);
            var core = Fly(new DebugTestScript(target), new Situation { StartAltitude = 300, StartSpeed = 50 });
            var autopilot = core.Aircraft.Systems.Autopilot;
            Run(core, 1);
            // After a second the script has the autopilot on in navigation mode, aimed at the
            // target to a millionth of a degree.
            Assert.True(autopilot.Enabled && autopilot.EnableNavMode);
            Assert.Equal(target.Latitude, autopilot.TargetWaypoint.Latitude, 1e-6);
            // The autopilot turning itself off marks arrival, within 150 seconds.
            Run(core, 150, () => !autopilot.Enabled);
            Assert.False(autopilot.Enabled);
            AirportManager.Offset(target.Latitude, target.Longitude, core.Aircraft.State.Location, out double east, out double north);
            // Letting go must happen within 1 km of the target.
            Assert.InRange(Math.Sqrt(east * east + north * north), 0, 1000);
            End(core);
        }
    
        [Fact]
        public void LessonStepCompletesOnceItsConditionHeldForItsTimeAndAFalseFrameRestartsTheWait()
        {
            var core = Fly(new TakeoffTutorial(), new Situation());
            Run(core, 1.5f);
            // Parked beside the runway, facing it, with the first step's hint shown.
            Assert.Equal(208, core.Aircraft.State.HeadingTrue, 1f);
            Assert.Equal(Alvatec.InfiniteRunway.UI.Strings.TakeoffTaxi, InfiniteRunwayGame.Script.Bubbles["hint"].Text);
            var step = InfiniteRunwayGame.Actions.OfType<TutorialScriptActionBase>().Single();
            int completed = 0;
            step.Completed += a => completed++;
            bool holds = true;
            // The step's check is replaced by a flag the test sets, so the timing alone decides
            // completion.
            step.ValidationFunction = a => holds;
            Run(core, 0.9f);
            holds = false;
            // One false frame between two holds of 0.9 s must restart the wait, so nothing
            // completes until the hold after it lasts long enough.
            Run(core, Frame);
            holds = true;
            Run(core, 0.9f);
            Assert.Equal(0, completed);
            // Another 0.5 s makes 1.4 s of unbroken holding, and the step completes once; the
            // following 1.5 s must not complete it again, and the hint moves on to lining up.
            Run(core, 0.5f);
            Assert.Equal(1, completed);
            Run(core, 1.5f);
            Assert.Equal(1, completed);
            Assert.Equal(Alvatec.InfiniteRunway.UI.Strings.TakeoffLineUp, InfiniteRunwayGame.Script.Bubbles["hint"].Text);
            End(core);
        }

        [Fact]
        public void LessonFlownFromAFlightSetUpAtSanFranciscoStandsOnHalfMoonBaysRunway()
        {
            var core = Fly(new Tutorial01Script(), new Situation());
            Run(core, 2);
            var state = core.Aircraft.State;
            Assert.Equal("KHAF", state.NearestAirport.Definition.ICAO);
            Assert.InRange(state.AltitudeAGL, -1, 1);
            End(core);
        }
    
        [Fact]
        public void TimeInsideTheFormationBoxCountsAsInAndOutsideAsOut()
        {
            var script = new MediumCessnaFormationFlightScript();
            var core = Fly(script, new Situation());
            // The leader joins 100 m ahead: the person is behind its box.
            Run(core, 1);
            Assert.Equal(0, script.TimeInBox);
            // Each second outside the box adds about one second to TimeOutOfBox, within 0.05 s.
            Assert.InRange(script.TimeOutOfBox, 0.95f, 1.05f);
            Assert.Equal(Color.Red, script.BoxColor);

            var leader = (UserAircraft)script.Leader;
            // The box's centre is in the leader's frame, and the leader's transformation turns it
            // into a world position.
            var centre = Vector3.Transform((script.TargetBox.Min + script.TargetBox.Max) / 2, leader.State.Transformation);
            // The height given is the centre's height less the ground elevation and reset offset,
            // so the aircraft is placed at the box centre with the leader's heading and velocity.
            core.Aircraft.ResetPosition(centre - Vector3.UnitY * (core.Aircraft.GroundElevation + core.Aircraft.Configuration.ResetAltitudeOffset), leader.State.HeadingTrue, leader.State.Velocity);
            Run(core, 1);
            // The second second goes to TimeInBox while TimeOutOfBox keeps its first second, and
            // the box turns lime green.
            Assert.InRange(script.TimeInBox, 0.95f, 1.05f);
            Assert.InRange(script.TimeOutOfBox, 0.95f, 1.05f);
            Assert.Equal(Color.LimeGreen, script.BoxColor);
            End(core);
        }
    
        [Fact]
        public void SpitfireFormationGateRunsTheVariantsOwnHandler()
        {
            // The console's visibility before the flight is kept so the test can see the handler
            // toggle it.
            bool shown = DynamicConsole.IsVisible;
            var core = Fly(new MediumSpitfireFormationFlightScript(), new Situation());
            Run(core, 1);
            // The leg to O'HARE V ends; its altitude gate then completes at once.
            InfiniteRunwayGame.Actions.First().Complete();
            Run(core, 2 * Frame);
            Assert.NotEqual(shown, DynamicConsole.IsVisible);
            End(core);
        }

        [Fact]
        public void AirlineApproachStartsOverItsFixAndTheControllerCallsOffTheProfile()
        {
            var script = new SKW5378();
            // The approach is flown in aircraft 5, as the mission expects.
            var core = Fly(script, new Situation { AircraftId = 5 });
            Run(core, 2);
            var state = core.Aircraft.State;
            // Altitude is in metres, and 3.28084 feet per metre puts it at about 4,000 feet,
            // within 200.
            Assert.Equal(4000, state.AltitudeMSL * 3.28084f, 200f);
            Assert.Equal(210, state.IndicatedAirspeedKts, 15f);
            Assert.StartsWith("SKW5378, cleared", script.Message);
            // Waiting 27 seconds first gives the controller time before it may speak again.
            Run(core, 27);
            // At 6,000 feet, far above the profile, once the controller may speak again.
            core.Aircraft.ResetPosition(new Vector3(state.Position.X, 6000 / 3.28084f - core.Aircraft.GroundElevation - core.Aircraft.Configuration.ResetAltitudeOffset, state.Position.Z), state.HeadingTrue, state.Velocity);
            Run(core, 5);
            Assert.StartsWith("SKW5378, turn heading", script.Message);
            End(core);
        }
    }
}
