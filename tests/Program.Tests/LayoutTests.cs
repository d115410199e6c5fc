/*
 * Tests the framework's layout, text wrapping and touch handling. A Grid is laid out when it gets
 * Bounds and Update(0) runs, which places each child in its cell after margins and alignment.
 * Wrapping is checked through TextBlock's private RebuildLines method and lines field, without a
 * real rendering context. TwoButtons builds a 300 × 100 grid with two 100 × 50 cells and makes it
 * the root of a new UIManager, so TestUi taps reach its buttons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void GridSharesRowsAndColumnsAndPlacesChildrenInTheirCells()
        {
            var grid = new Grid();
            // Column 0 is fixed at 100 wide; columns 1 and 2 share the rest in the ratio 0.25 to
            // 1.
            grid.ColumnDefinitions.Add(new ColumnDefinition(100f, 0f));
            grid.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.25f));
            grid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // Row 0 is fixed at 30 high; row 1 takes the rest, 300 of the grid's 330.
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            var fixedCell = new Button();
            var spanning = new Button { Margin = new Margin(5, 10) };
            var centred = new Button { Width = 40, Height = 20, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom };
            grid.AddChild(0, 0, fixedCell);
            grid.AddChild(1, 1, 2, 1, spanning);
            grid.AddChild(0, 1, centred);
            grid.Bounds = new Rectangle(10, 20, 500, 330);
            grid.Update(0);

            // The fixed cell starts at the grid's corner (10, 20) and fills column 0 of row 0.
            Assert.Equal(new Rectangle(10, 20, 100, 30), fixedCell.Bounds);
            // The spanning child starts at 10 + 100 + 5 = 115 and 20 + 30 + 10 = 60; it spans
            // columns 1 and 2, 400 wide, less 5 each side, and is 300 high less 10 each side.
            Assert.Equal(new Rectangle(115, 60, 390, 280), spanning.Bounds);
            // Centred in column 0: 10 + (100 − 40) / 2 = 40; bottom of row 1: 20 + 30 + 300 − 20 =
            // 330.
            Assert.Equal(new Rectangle(40, 330, 40, 20), centred.Bounds);

            // The grid has no row 2, so adding a child there throws.
            Assert.Throws<System.ArgumentException>(() => grid.AddChild(0, 2, new Button()));
        }

        [Fact]
        public void ChildHiddenBeforeOrAfterLayoutStaysHiddenWhenTheGridIsLaidOut()
        {
            var grid = new Grid();
            var child = new Button();
            var hiddenFirst = new Button { IsVisible = false };
            // Without a cell the child goes into the grid's single cell.
            grid.AddChild(child);
            grid.AddChild(hiddenFirst);
            grid.Bounds = new Rectangle(0, 0, 200, 100);
            grid.Update(0);
            Assert.True(child.IsVisible);
            Assert.False(hiddenFirst.IsVisible);

            child.IsVisible = false;
            grid.Bounds = new Rectangle(0, 0, 300, 100);
            grid.Update(0);
            Assert.False(child.IsVisible);
            // Laid out again while hidden, the child still gets the new 300 width but stays
            // hidden.
            Assert.Equal(300, child.Bounds.Width);
        }

        [Fact]
        public void WrappedWordsBeforeAWordBrokenForTheWidthStayBeforeIt()
        {
            var block = new TextBlock { TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, FontSize = 20 };
            // A RenderingContext built with no constructor run, enough for RebuildLines to be
            // called with a 200 × 30 box.
            var context = (RenderingContext)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(RenderingContext));
            typeof(TextBlock).GetMethod("RebuildLines", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(block, new object[] { context, "go to " + new string('x', 30), new Rectangle(0, 0, 200, 30) });
            var lines = (List<string>)typeof(TextBlock).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(block);
            // The 30 x's are too wide for one line, so they are split over later lines, and the
            // short words before them keep the first line.
            Assert.Equal("go to", lines[0]);
            Assert.Equal(new string('x', 30), string.Concat(lines.Skip(1)));
        }

        static (Grid grid, Button left, Button right, int[] clicks) TwoButtons()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition(100f, 0f));
            grid.ColumnDefinitions.Add(new ColumnDefinition(100f, 0f));
            grid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            var left = new Button();
            var right = new Button();
            var clicks = new int[2];
            left.ButtonClicked += (s, e) => clicks[0]++;
            right.ButtonClicked += (s, e) => clicks[1]++;
            grid.AddChild(0, 0, left);
            grid.AddChild(1, 0, right);
            grid.Bounds = new Rectangle(0, 0, 300, 100);
            grid.Update(0);
            // The new UIManager with this grid as root is where the taps below arrive.
            new UIManager(null).Root = grid;
            return (grid, left, right, clicks);
        }

        [Fact]
        public void TapClicksOnlyTheButtonUnderTheFinger()
        {
            var (grid, left, right, clicks) = TwoButtons();
            // 150 lies in the right cell, which spans 100 to 200.
            TestUi.Tap(new Vector2(150, 25));
            Assert.Equal(new[] { 0, 1 }, clicks);

            // 250 is past both columns and 75 is below the only row, so neither tap hits a button.
            TestUi.Tap(new Vector2(250, 25));
            TestUi.Tap(new Vector2(50, 75));
            Assert.Equal(new[] { 0, 1 }, clicks);

            // A touch that goes from the left button to the right one clicks neither.
            TestUi.Tap(new Vector2(50, 25), new Vector2(150, 25));
            Assert.Equal(new[] { 0, 1 }, clicks);
        }

        [Fact]
        public void DisabledOrHiddenButtonIsNotClicked()
        {
            var (grid, left, right, clicks) = TwoButtons();
            left.IsEnabled = false;
            TestUi.Tap(new Vector2(50, 25));
            right.IsVisible = false;
            // The disabled left button and the hidden right button both ignore taps.
            TestUi.Tap(new Vector2(150, 25));
            Assert.Equal(new[] { 0, 0 }, clicks);

            left.IsEnabled = true;
            // Enabled again, the left button takes the tap.
            TestUi.Tap(new Vector2(50, 25));
            Assert.Equal(new[] { 1, 0 }, clicks);
        }
    }
}
