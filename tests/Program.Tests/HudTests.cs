/*
 * Tests the flight's on-screen controls through the loading page the program shows. Load shows
 * that page, updates it until its core reports Initialized and then runs two more frames, and
 * TestUi taps at points computed from control bounds. Each test checks the result on the core's
 * aircraft or flight command axes and ends with page.Destroy. TapItem opens a JogControl's popout
 * and taps one of its items, counting from the top left across each row. The trim test feeds raw
 * touches to TouchPanelManager, because it needs a press, a move and a release as separate events.
 */
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The flight's on-screen controls and readouts, tapped on the loading page as the program
    /// shows it once the flight is loaded.
    /// </summary>
    public class HudTests
    {
        const float Frame = 1 / 60f;

        static LoadingPage Load(Situation situation)
        {
            var page = TestUi.Show(new LoadingPage(PlayMode.SinglePlayer, situation));
            while (!page.Core.Initialized) page.Update(Frame);
            // The controls are tapped only after these two frames, once the page has had time to
            // build them.
            Fly(page, 2);
            return page;
        }

        static void Fly(LoadingPage page, int frames)
        {
            // Here Fly counts frames, not seconds as in the flight tests.
            for (int i = 0; i < frames; i++) page.Update(Frame);
        }

        static void TapItem(JogControl jog, int index)
        {
            TestUi.Tap(jog);
            var popout = jog.ScreenBounds;
            // The popout lays its items out in cells the size of the jog itself; a popout 300 wide
            // over a jog 100 wide has 3 columns.
            int columns = popout.Width / jog.Bounds.Width;
            // Taps the centre of the cell; with 3 columns, index 4 sits in column 1 of row 1.
            TestUi.Tap(new Vector2(popout.X + (index % columns + 0.5f) * jog.Bounds.Width, popout.Y + (index / columns + 0.5f) * jog.Bounds.Height));
        }

        [Fact]
        public void OnScreenThrottleSetsTheEnginesAndStaysWhenLetGo()
        {
            var page = Load(new Situation());
            var throttle = TestUi.Find<Slider>(page.mainGrid)[0];
            var bounds = throttle.Bounds;
            // The thumb's centre moves between ThumbRadius from each end; a track at X 0 that is
            // 220 wide with a radius of 10 puts 75% at 10 + 200 × 0.75 = 160.
            TestUi.Tap(new Vector2(bounds.X + throttle.ThumbRadius + (bounds.Width - 2 * throttle.ThumbRadius) * 0.75f, bounds.Center.Y));
            Fly(page, 30);
            // The lever must stay at 0.75 thirty frames after the tap, with no override left on
            // the throttle axis.
            Assert.Equal(0.75f, page.Core.Aircraft.Systems.Engines[0].ThrottleLeverPosition, 2);
            Assert.False(page.Core.FlightCommands.ThrottleAxis.Override);
            page.Destroy();
        }

        [Fact]
        public void GearFlapsAndBrakesControlsChangeTheAircraft()
        {
            // Aircraft 3 flying at 1000 and 80 starts with its gear up.
            var page = Load(new Situation { AircraftId = 3, StartAltitude = 1000, StartSpeed = 80 });
            var aircraft = page.Core.Aircraft;
            var boxes = TestUi.Find<CheckBox>(page.mainGrid);
            Assert.Equal(GearState.Up, aircraft.GearState);
            TestUi.Tap(boxes.Single(b => b.Text == "Gear"));
            Fly(page, 1);
            Assert.Equal(GearState.Down, aircraft.GearState);

            // The flaps jog is found by its header text; tapping item 2 sets FlapsIndex to 2.
            TapItem(TestUi.Find<JogControl>(page.mainGrid).First(j => j.HeaderText.StartsWith("Flaps")), 2);
            Fly(page, 1);
            Assert.Equal(2, aircraft.FlapsIndex);

            var brakes = boxes.Single(b => b.Text == "Brakes");
            TestUi.Tap(brakes);
            Fly(page, 1);
            Assert.True(aircraft.IsBraking);
            // A second tap on the Brakes box releases the brakes, so the box toggles rather than
            // only setting them.
            TestUi.Tap(brakes);
            Fly(page, 1);
            Assert.False(aircraft.IsBraking);
            page.Destroy();
        }

        [Fact]
        public void TrimDrawnUpStaysWhenLetGo()
        {
            var page = Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            var axis = page.Core.FlightCommands.ElevatorTrimAxis;
            Vector2 from = TestUi.Find<PopInSlider>(page.mainGrid)[0].Bounds.Center.ToVector2();
            Vector2 to = from - new Vector2(0, 50);
            // Touch id 9 is pressed on the trim slider's centre and moved 50 pixels up, which sets
            // the trim to 0.5.
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(9, TouchLocationState.Pressed, from) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(9, TouchLocationState.Moved, to) });
            Fly(page, 1);
            Assert.Equal(0.5f, axis.Value, 2);
            // After the release and ten frames the trim must hold 0.5 with no override, so the
            // drag leaves a lasting value.
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(9, TouchLocationState.Released, to) });
            Fly(page, 10);
            Assert.False(axis.Override);
            Assert.Equal(0.5f, axis.Value, 2);
            // Puts the trim's added value back to zero, so later tests start untrimmed.
            axis.AdditionalValue = 0;
            page.Destroy();
        }

        /// <summary>
        /// Drawn: it and every control it lies in are visible.
        /// </summary>
        static bool Shown(UIControl control)
        {
            // A null parent ends the walk at the root and counts as shown.
            return control == null || control.IsVisible && Shown(control.Parent);
        }

        static void NothingUnderTheMinimap(LoadingPage page)
        {
            var map = TestUi.Find<MiniMapControl>(page.mainGrid).Single();
            // Gathers the buttons and text blocks drawn on the page, leaving out the map's own
            // children.
            var drawn = TestUi.Find<UIControl>(page.mainGrid).Where(c => (c is Button || c is TextBlock) && Shown(c) && c.Parent != map);
            // A map that is not shown hides nothing, so then no control can count as lying under
            // it.
            Assert.DoesNotContain(drawn, c => Shown(map) && c.Bounds.Intersects(map.Bounds));
        }

        [Fact]
        public void PagesInTheFlightControlsPlaceAreNotUnderTheMinimapNorLeftUnderTheReplay()
        {
            var page = Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            // Each tap must match exactly one shown button with that text; one frame follows so
            // the new page is in place before the next tap.
            System.Action<string> tap = text =>
            {
                TestUi.Tap(TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == text && Shown(b)));
                Fly(page, 1);
            };
            // The map and back again leave the one autopilot status.
            tap("Map");
            tap("Flight");
            // Going to the map and back must leave exactly one autopilot status control, not a
            // second copy.
            Assert.Single(TestUi.Find<AutopilotStatusControl>(page.mainGrid));
            tap("Systems");
            NothingUnderTheMinimap(page);
            tap("Back");
            tap("Autopilot");
            tap("Autopilot OFF");
            NothingUnderTheMinimap(page);
            // The flight controls with the autopilot's targets under its status.
            tap("Back");
            NothingUnderTheMinimap(page);
            tap("Autopilot");
            tap("Replay");
            // Opening Replay from the autopilot page must hide that page.
            Assert.False(Shown(TestUi.Find<AutopilotPage>(page.mainGrid).Single()));
            page.Destroy();
        }

        [Fact]
        public void ReadoutShowsTheChosenValueAndKeepsTheChoice()
        {
            var page = Load(new Situation { StartAltitude = 1000, StartSpeed = 50 });
            var slots = TestUi.Find<FlightDataTextBlock>(page.mainGrid);
            // Item 1 of the first slot's jog picks the altitude readout, as the settings check
            // below confirms.
            TapItem(TestUi.Find<JogControl>(slots[0])[0], 1);
            // Paused, the altitude cannot change while the 60 frames let the readout refresh.
            page.Core.IsPaused = true;
            Fly(page, 60);
            var text = TestUi.Find<TextBlock>(slots[0])[0].Text;
            // The readout's first word is the altitude in feet: metres above sea level × 3.28084,
            // within 1.
            Assert.InRange(int.Parse(text.Split(' ')[0]), page.Core.Aircraft.State.AltitudeMSL * 3.28084f - 1, page.Core.Aircraft.State.AltitudeMSL * 3.28084f + 1);
            // A newly built FlightInfoControl reads the same choice from its settings, so the
            // choice was stored.
            Assert.Equal(FlightDataType.Altitude, new FlightInfoControl().Settings.Slots[0]);
            page.Destroy();
        }
    }
}
