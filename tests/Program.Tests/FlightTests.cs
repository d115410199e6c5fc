/*
 * Drives the simulator core directly, with no pages, in fixed steps of one sixtieth of a second.
 * Load builds a core for a Situation, updates it until it reports Initialized and clears every
 * axis override. Fly advances a loaded core by a number of seconds. The flight tests set axis
 * overrides or aircraft flags, fly, assert on Aircraft.State and end with EndFlight. The remaining
 * tests call the airfoil, TableInterpolator and Atmosphere code straight, and the atmosphere test
 * needs no core at all.
 */
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Flights run headless through the simulator core, frame by frame; the aircraft is the
    /// Cessna 172, first in the aircraft list.
    /// </summary>
    public class FlightTests
    {
        /// <summary>
        /// The step is fixed, so a test runs the same number of frames every time and its
        /// thresholds stay repeatable.
        /// </summary>
        const float Frame = 1 / 60f;

        /// <summary>
        /// The flight's controls are held centred, whatever a test before bound to them.
        /// </summary>
        internal static InfiniteRunwayCore Load(Situation situation)
        {
            // Initialize only starts the loading, which finishes over later Update calls; if
            // Initialized never turns true, the loop never ends.
            var core = new InfiniteRunwayCore(0) { CurrentSituation = situation };
            core.Initialize();
            while (!core.Initialized) core.Update(Frame);
            foreach (var axis in core.FlightCommands.Axes) axis.OverrideValue = 0;
            return core;
        }

        internal static void Fly(InfiniteRunwayCore core, float seconds)
        {
            // The loop runs while i is below seconds / Frame, so a fractional frame count rounds
            // up; 12 seconds comes to about 720 frames.
            for (int i = 0; i < seconds / Frame; i++) core.Update(Frame);
        }

        [Fact]
        public void FullThrottleTakesOffAndClimbs()
        {
            var core = Load(new Situation());
            // The state is read again after later updates, so the test relies on Aircraft.State
            // staying the same object for the whole flight.
            var state = core.Aircraft.State;
            core.FlightCommands.ThrottleAxis.OverrideValue = 1;
            Fly(core, 12);
            // After 12 seconds at full power the aircraft must be fast but still rolling, so the
            // climb that follows comes from the pitch input and not from the throttle alone.
            Assert.True(state.IsOnGround && state.IndicatedAirspeedKts > 30);

            // Rotate at 55 kt; clear of the ground, ease the pull.
            while (state.IndicatedAirspeedKts < 55) core.Update(Frame);
            // A positive pitch override is the pull; 0.3 is held until the aircraft is 20 above
            // the ground and 0.1 after that.
            core.FlightCommands.PitchAxis.OverrideValue = 0.3f;
            float height = 0;
            for (int i = 0; i < 25 / Frame; i++)
            {
                core.Update(Frame);
                if (state.AltitudeAGL > 20) core.FlightCommands.PitchAxis.OverrideValue = 0.1f;
                // The peak height over the 25 seconds is kept, so a later descent within the
                // window still passes if the aircraft climbed above 50.
                height = System.Math.Max(height, state.AltitudeAGL);
            }
            Assert.False(state.IsOnGround);
            Assert.True(height > 50, "AGL " + height);
            core.EndFlight();
        }

        [Fact]
        public void RightAileronRollsRightWingDown()
        {
            // This flight starts in the air; the first second at 0.7 throttle must leave the wings
            // within 2 of level, so any bank measured later comes from the roll input.
            var core = Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            core.FlightCommands.ThrottleAxis.OverrideValue = 0.7f;
            Fly(core, 1);
            Assert.InRange(core.Aircraft.State.Bank, -2, 2);
            core.FlightCommands.RollAxis.OverrideValue = 1;
            Fly(core, 2);
            // Two seconds of full right roll must give a bank above 15, so a positive Bank means
            // right wing down.
            Assert.True(core.Aircraft.State.Bank > 15, "bank " + core.Aircraft.State.Bank);
            core.EndFlight();
        }

        [Fact]
        public void BrakesStopTheRollingAircraft()
        {
            var core = Load(new Situation { StartSpeed = 15 });
            // IsBraking is set on the aircraft itself, and the final assert checks that the flight
            // state reflects it after the aircraft has stopped.
            core.Aircraft.IsBraking = true;
            Fly(core, 8);
            // Starting at 15, the aircraft must be down to under 0.5 within 8 seconds.
            Assert.True(core.Aircraft.State.GroundSpeed < 0.5f, "speed " + core.Aircraft.State.GroundSpeed);
            Assert.True(core.Aircraft.State.IsBraking);
            core.EndFlight();
        }

        [Fact]
        public void PauseFreezesTheFlightUntilItResumes()
        {
            var core = Load(new Situation { StartAltitude = 500, StartSpeed = 50 });
            int paused = 0;
            // Counts each raising of the Paused event; the assert below expects 2, one for pausing
            // and one for resuming.
            core.Paused += (s, e) => paused++;
            Fly(core, 1);
            core.IsPaused = true;
            var state = core.Aircraft.State;
            // Position, true airspeed and engine RPM are taken right after pausing; two seconds of
            // updates must leave all three exactly equal.
            var position = state.Position;
            float speed = state.TrueAirspeed, rpm = core.Aircraft.Systems.Engines[0].RPM;
            Fly(core, 2);
            Assert.Equal(position, state.Position);
            Assert.Equal(speed, state.TrueAirspeed);
            Assert.Equal(rpm, core.Aircraft.Systems.Engines[0].RPM);

            core.IsPaused = false;
            // Half a second after resuming, the aircraft must have moved again.
            Fly(core, 0.5f);
            Assert.NotEqual(position, state.Position);
            Assert.Equal(2, paused);
            core.EndFlight();
        }

        [Fact]
        public void EndedFlightReturnsToTheMenuAndTheNextLoadsCleanly()
        {
            // This flight is loaded through the loading page, the path the program takes, and two
            // further frames run after initialization before the page's buttons are searched.
            var page = TestUi.Show(new LoadingPage(PlayMode.SinglePlayer, new Situation()));
            while (!page.Core.Initialized) page.Update(Frame);
            page.Update(Frame);
            page.Update(Frame);
            var first = page.Core.Aircraft;
            var buttons = TestUi.Find<Button>(page.mainGrid);
            TestUi.Tap(buttons.Single(b => b.Text == "End flight"));
            // Tapping End flight clears the static core instance at once, before any further
            // update.
            Assert.Null(InfiniteRunwayCore.Instance);
            // The page switch takes effect on the next PageManager update, which shows the rating
            // page; Continue then leads to a menu page.
            PageManager.Update(Frame);
            var rating = Assert.IsType<FlightRatingPage>(PageManager.CurrentPage);
            TestUi.Tap(TestUi.Find<Button>(rating.mainGrid).Single(b => b.Text == "Continue"));
            PageManager.Update(Frame);
            Assert.IsType<MenuPageBase>(PageManager.CurrentPage);
            // A blank page in its place, so that later tests see only their own home page.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(Frame);

            // A fresh flight loaded after that must become the new instance, with a new aircraft
            // and only one entry in AircraftList, so nothing from the ended flight remains.
            var core = Load(new Situation { AircraftId = 3 });
            Assert.Same(core, InfiniteRunwayCore.Instance);
            Assert.NotSame(first, core.Aircraft);
            Assert.Single(core.AircraftList);
            Fly(core, 2);
            Assert.True(core.Aircraft.State.IsOnGround);
            // Aircraft 3 starts on the ground here and must rest within 0.3 of ground level after
            // two seconds.
            Assert.InRange(core.Aircraft.State.AltitudeAGL, -0.3f, 0.3f);
            core.EndFlight();
        }

        [Fact]
        public void LiftAndDragFollowTheLiftTableWithAngleOfAttack()
        {
            var core = Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            // A tenth of a second of flight lets the core update the atmosphere before its density
            // is read; the airfoil's speed and area are then set by hand, so the expected forces
            // depend only on the angle.
            Fly(core, 0.1f);
            var section = core.Aircraft.Wings[0].Sections[0];
            var airfoil = section.Airfoil;
            var table = section.LiftParameters.Interpolator;
            // Dynamic pressure, half of density times speed squared; at a density of 1.225 this
            // would be 0.5 × 1.225 × 2500 = 1531.25.
            double q = 0.5 * core.Atmosphere.AirDensity * 50 * 50;
            airfoil.Velocity = 50;
            airfoil.Area = 10;
            float[] lift = new float[4], drag = new float[4];
            // The angles are level, 5, the stall angle and 4 past the stall, so the lift must rise
            // over the first three and drop at the last.
            float[] angles = { 0, 5, section.LiftParameters.StallAngle, section.LiftParameters.StallAngle + 4 };
            for (int i = 0; i < angles.Length; i++)
            {
                airfoil.AngleOfAttack = angles[i];
                airfoil.UpdateLift();
                airfoil.UpdateDrag();
                // The expected lift is dynamic pressure × area 10 × the table's coefficient at
                // that angle, compared to one decimal place.
                Assert.Equal(q * 10 * table.GetY(angles[i]), airfoil.LiftForce, 1);
                lift[i] = (float)airfoil.LiftForce;
                drag[i] = (float)airfoil.DragForce;
            }
            // Lift grows up to the stall angle and falls past it; the drag due to lift grows with it.
            Assert.True(lift[0] < lift[1] && lift[1] < lift[2] && lift[3] < lift[2]);
            Assert.True(drag[0] < drag[1] && drag[1] < drag[2]);
            core.EndFlight();
        }

        [Fact]
        public void TableInterpolatorReadsPointsBetweenAndBeyondTheEnds()
        {
            // Lift table points run from angle −10 to 15; between two points the value is read on
            // a straight line between them.
            var table = new TableInterpolator(new float[] { -10, 0, 10, 15 }, new float[] { -0.8f, 0.2f, 1.2f, 1.4f });
            Assert.Equal(0.2f, table.GetY(0), 5);
            // 5 lies halfway from 0 (0.2) to 10 (1.2), giving 0.7; 12.5 lies halfway from 10 (1.2)
            // to 15 (1.4), giving 1.3.
            Assert.Equal(0.7f, table.GetY(5), 5);
            Assert.Equal(1.3f, table.GetY(12.5), 5);
            // Angles beyond either end return that end's value, −0.8 below the table and 1.4 above
            // it, with no extrapolation.
            Assert.Equal(-0.8f, table.GetY(-40), 5);
            Assert.Equal(1.4f, table.GetY(90), 5);
        }

        [Fact]
        public void AirDensityFallsWithHeightAsTheStandardAtmosphere()
        {
            var atmosphere = new Atmosphere();
            // Heights in metres paired with the standard atmosphere's densities in kilograms per
            // cubic metre, each to be matched within half a percent.
            foreach (var (height, density) in new[] { (0f, 1.2250f), (1000f, 1.1117f), (11000f, 0.3639f), (20000f, 0.0880f) })
            {
                atmosphere.Altitude = height;
                // Update recomputes the density for the altitude just set; a time step of zero is
                // enough for that.
                atmosphere.Update(0);
                Assert.InRange(atmosphere.AirDensity, density * 0.995f, density * 1.005f);
            }
        }
    }
}
