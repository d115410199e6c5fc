/*
 * Tests single UI controls: each one is given fixed bounds and made the root of a fresh UIManager,
 * then fed taps and drags through TouchPanelManager and checked for selection, scroll offset,
 * value and the events it raises. A drag is four touch collections for finger 7 (Pressed, a
 * midpoint Moved, the end Moved, Released), so controls that tell taps from drags always see
 * movement.
 */
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Program.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// A new UIManager with this control as root makes it the target of touch input; one update
        /// lays it out within the bounds.
        /// </summary>
        static T Place<T>(T control, Rectangle bounds) where T : UIControl
        {
            control.Bounds = bounds;
            new UIManager(null).Root = control;
            control.Update(0);
            return control;
        }

        static void Drag(Vector2 from, Vector2 to)
        {
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Pressed, from) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Moved, (from + to) / 2) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Moved, to) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Released, to) });
        }

        /// <summary>
        /// A 200-by-100 list with 20-high items shows five rows at a time; the counter sits in an
        /// array so the handler and the test share it.
        /// </summary>
        static ListBox List(int count, int[] changes)
        {
            var list = new ListBox(new Rectangle(0, 0, 200, 100)) { ItemHeight = 20 };
            for (int i = 0; i < count; i++)
                list.Items.Add("item " + i);
            list.SelectedIndexChanged += (s, e) => changes[0]++;
            return Place(list, list.Bounds);
        }

        [Fact]
        public void TapSelectsTheItemUnderTheFingerOnce()
        {
            var changes = new int[1];
            ListBox list = List(3, changes);
            // y 30 lies in the second row (20 to 40), so item 1 is selected.
            TestUi.Tap(new Vector2(50, 30));
            Assert.Equal("item 1", list.SelectedItem);
            Assert.Equal(1, changes[0]);

            // Tapping item 1 again raises no change, and y 90 lies in the fifth row, which is
            // empty with only three items, so the selection stays.
            TestUi.Tap(new Vector2(50, 35));
            TestUi.Tap(new Vector2(50, 90));
            Assert.Equal(1, list.SelectedIndex);
            Assert.Equal(1, changes[0]);
        }

        [Fact]
        public void DragScrollsTheListWithinItsLengthAndSelectsNothing()
        {
            var changes = new int[1];
            ListBox list = List(10, changes);
            // The content follows the finger up by 35, so item 0 starts at -35, and a drag selects
            // nothing.
            Drag(new Vector2(50, 90), new Vector2(50, 55));
            Assert.Equal(-35, list.GetItemBounds(0).Y);
            Assert.Equal(0, changes[0]);

            // Ten items make 200 of content in a 100-high view, so scrolling stops at -100 however
            // far the drag goes, and a drag down by 100 brings it back to 0.
            Drag(new Vector2(50, 95), new Vector2(50, 0));
            Assert.Equal(-100, list.GetItemBounds(0).Y);
            Drag(new Vector2(50, 0), new Vector2(50, 100));
            Assert.Equal(0, list.GetItemBounds(0).Y);

            list.SnapTo = SnapTo.ToItems;
            // A drag of 28 with ToItems snaps to the nearest item edge, -20, which leaves item 1
            // at the top, where the tap at y 5 then lands.
            Drag(new Vector2(50, 90), new Vector2(50, 62));
            Assert.Equal(-20, list.GetItemBounds(0).Y);
            TestUi.Tap(new Vector2(50, 5));
            Assert.Equal("item 1", list.SelectedItem);
        }

        [Fact]
        public void SliderKeepsItsValueInRangeOnTicksAndFollowsTheFinger()
        {
            var slider = Place(new Slider { ThumbRadius = 10 }, new Rectangle(0, 0, 220, 40));
            // Ten ticks over 0 to 100 make positions 0 to 10 worth 10 each; values are clamped to
            // the range, and 44 lands on position 4.
            slider.SetTicks(10, 0, 100);
            slider.Value = 250;
            Assert.Equal(100, slider.Value);
            slider.Value = -5;
            Assert.Equal(0, slider.Value);
            slider.SetPosition(3);
            Assert.Equal(30, slider.Value);
            slider.Value = 44;
            Assert.Equal(4, slider.Position);

            var positions = new List<int>();
            slider.SliderPositionChanged += (s, e) => { Assert.Same(slider, e.Source); positions.Add(e.Position); };
            // Pressing at x 110, the middle of the 220 track, moves the thumb to 5; the midpoint
            // and the end both lie past the track and give 10, and the second 10 is not reported,
            // since the position does not change.
            Drag(new Vector2(110, 20), new Vector2(500, 20));
            Assert.Equal(new[] { 5, 10 }, positions);
            Assert.Equal(100, slider.Value);
        }

        [Fact]
        public void CheckBoxTurnsOverOnEachTapBeforeItsClickHandlers()
        {
            var box = Place(new CheckBox { Text = "Invert" }, new Rectangle(0, 0, 200, 40));
            var seen = new List<bool>();
            // Each handler reads Checked, so the list shows it is flipped before Clicked is
            // raised; a disabled box ignores the tap.
            box.Clicked += (s, e) => seen.Add(box.Checked);
            TestUi.Tap(box);
            TestUi.Tap(box);
            Assert.Equal(new[] { true, false }, seen);
            box.IsEnabled = false;
            TestUi.Tap(box);
            Assert.False(box.Checked);
        }

        [Fact]
        public void TabControlShowsOnlyTheSelectedTabsPage()
        {
            var tabs = new TabControl();
            var first = new Button { Text = "one" };
            var second = new Button { Text = "two" };
            tabs.AddTab("One", first);
            tabs.AddTab("Two", second);
            int changes = 0;
            tabs.SelectedTabChanged += (s, e) => changes++;
            Place(tabs, new Rectangle(0, 0, 400, 300));
            Assert.Equal(0, tabs.SelectedTabIndex);
            Assert.True(first.IsVisible);
            Assert.False(second.IsVisible);

            // The tap lands on the second tab's header in the header row; the update afterwards
            // applies the visibility of the pages.
            TestUi.Tap(new Vector2(300, 10));
            tabs.Update(0);
            Assert.Equal(1, tabs.SelectedTabIndex);
            Assert.Equal(1, changes);
            Assert.False(first.IsVisible);
            Assert.True(second.IsVisible);
            // The selected page is laid out below the header row.
            Assert.True(second.Bounds.Top > 40);
        }

        [Fact]
        public void DragOverAButtonInAScrollViewerScrollsInsteadOfClicking()
        {
            var viewer = new ScrollViewer();
            var buttons = new List<Button>();
            int clicks = 0;
            for (int i = 0; i < 5; i++)
            {
                var button = new Button { Height = 50 };
                button.ButtonClicked += (s, e) => clicks++;
                buttons.Add(button);
                viewer.AddChild(button);
            }
            Place(viewer, new Rectangle(0, 0, 100, 100));
            // Five 50-high buttons make 250 of content in 100; the 80 drag scrolls by 80 and
            // clicks nothing, even though the finger starts over a button.
            Drag(new Vector2(50, 90), new Vector2(50, 10));
            viewer.Update(0);
            Assert.Equal(0, clicks);
            Assert.Equal(-80, buttons[0].Bounds.Y);

            // After scrolling, the third button covers y 20 to 70, so this tap clicks it once.
            TestUi.Tap(new Vector2(50, 60));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void DataGridShowsTheBoundValuesAndReportsTheTappedCell()
        {
            var grid = new DataGrid { HeaderHeight = 20, RowHeight = 20 };
            grid.AddColumn(new DataGridColumnDefinition { Binding = "Key", HasStar = true });
            // BindingStringFormat is applied to the bound value: 2 becomes "2 kts".
            grid.AddColumn(new DataGridColumnDefinition { Binding = "Value", BindingStringFormat = "{0} kts", HasStar = true });
            grid.ItemsSource = new[] { new KeyValuePair<string, int>("A", 1), new KeyValuePair<string, int>("B", 2) };
            CellTappedEventArgs tapped = null;
            grid.CellTapped += (s, e) => tapped = e;
            Place(grid, new Rectangle(0, 0, 200, 100));
            Assert.Equal("2 kts", grid.Columns[1].GetText(grid.ListBox.Items[1]));

            // Under the 20-high header, y 50 falls in the second row (40 to 60), and x 150 falls
            // in the second column, assuming the two star columns share the 200 width equally.
            TestUi.Tap(new Vector2(150, 50));
            Assert.Equal(new KeyValuePair<string, int>("B", 2), grid.SelectedItem);
            Assert.Equal(1, tapped.ColumnIndex);
        }

        [Fact]
        public void JogStepsByDragsRollingOverAndPicksFromItsPopout()
        {
            var jog = new JogControl { UseColumns = true, MaxColumns = 2 };
            foreach (string name in new[] { "tc", "tf", "tz" })
                jog.AddItem(name);
            var picked = new List<string>();
            jog.ItemChanged += (s, e) => picked.Add(e.Item.Text);
            var page = new Grid();
            page.AddChild(new Button());
            page.AddChild(jog);
            // The margins leave the jog 100 by 50 at the origin of the 1000-by-750 page, so every
            // drag starts at its centre, (50, 25).
            jog.Margin = new Margin(0, 0, 900, 700);
            Place(page, new Rectangle(0, 0, 1000, 750));
            Drag(new Vector2(50, 25), new Vector2(50, -20));
            Drag(new Vector2(50, 25), new Vector2(50, 80));
            Drag(new Vector2(50, 25), new Vector2(50, 80));
            // Up from tc gives tf, down goes back to tc, and a further step down rolls over from
            // the first item to the last, tz.
            Assert.Equal(new[] { "tf", "tc", "tz" }, picked);

            TestUi.Tap(jog);
            Assert.True(jog.PopoutActive);
            Rectangle popout = jog.ScreenBounds;
            // While the popout is open, ScreenBounds covers it; this tap lands in its first row at
            // x + 150, which gives tf.
            TestUi.Tap(new Vector2(popout.X + 150, popout.Y + 10));
            Assert.Equal("tf", picked[3]);
            Assert.False(jog.PopoutActive);
            TestUi.Tap(jog);
            TestUi.Tap(new Vector2(500, 500));
            Assert.False(jog.PopoutActive);
            // A tap outside the popout closes it without picking anything, so the count stays at
            // 4.
            Assert.Equal(4, picked.Count);
        }
    }
}
