/*
 * Lays children out in rows and columns. items pairs each child with a cell and spans; a child
 * with no item takes the first cell. Arrange measures the definitions against the grid's bounds
 * and sets each child's bounds. It runs lazily in Update or Render, whenever measured is false or
 * the child count changed since the last pass. Changes to definitions, bounds or layout clear
 * measured. ShowLines outlines each cell.
 */
namespace Alvatec.InfiniteRunway
{
    using System;
    using System.Collections.Generic;
    using Alvatec.Framework;
    using Microsoft.Xna.Framework;

    public class Grid : ContainerControl
    {
        private List<GridItem> items = new List<GridItem>();
        /// <summary>
        /// False until the next Arrange; definitions, bounds and invalidation clear it.
        /// </summary>
        private bool measured;
        private Size currentSize = new Size(0, 0);
        private List<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>();
        private List<RowDefinition> rowDefinitions = new List<RowDefinition>();
        /// <summary>
        /// Child count at the last arrange; a different count arranges again, which catches
        /// children added through ContainerControl.AddChild without a cell.
        /// </summary>
        private int arrangedCount;
        private bool disableSmartScaling;
        private bool showLines;
        private bool layoutEnabled;
        /// <summary>How large the controller's panels are drawn.</summary>
        public float Scale { get; set; } = 1f;

        public List<ColumnDefinition> ColumnDefinitions
        {
            get { return this.columnDefinitions; }
            set
            {
                this.columnDefinitions = value;
                this.measured = false;
                this.OnTransformedBoundsChanged();
            }
        }

        public List<RowDefinition> RowDefinitions
        {
            get { return this.rowDefinitions; }
            set
            {
                this.rowDefinitions = value;
                this.measured = false;
                this.OnTransformedBoundsChanged();
            }
        }

        /// <summary>
        /// True on a measured grid, or any value on an unmeasured one, calls
        /// OnTransformedBoundsChanged; false on a measured grid does nothing. It leaves measured as
        /// it is.
        /// </summary>
        public bool IsLayoutDirty
        {
            set
            {
                if (this.measured && !value)
                    return;
                this.OnTransformedBoundsChanged();
            }
        }

        public Grid()
        {
            this.layoutEnabled = true;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Updates the first matching item only, and does not clear measured, so the new cell
        /// applies at the next arrange.
        /// </summary>
        public void UpdateChildPosition(int column, int row, int colSpan, int rowSpan, UIControl control)
        {
            for (int index = 0; index < this.items.Count; ++index)
            {
                if (this.items[index].Control == control)
                {
                    this.items[index].Column = column;
                    this.items[index].Row = row;
                    this.items[index].ColumnSpan = colSpan;
                    this.items[index].RowSpan = rowSpan;
                    return;
                }
            }
        }

        /// <summary>
        /// Puts a child in the given row of the first column.
        /// </summary>
        public void SetRow(UIControl control, int row)
        {
            GridItem item = this.items.Find(i => i.Control == control);
            if (item == null)
                this.items.Add(new GridItem { Control = control, Row = row, ColumnSpan = 1, RowSpan = 1 });
            else
                item.Row = row;
            this.measured = false;
        }

        /// <summary>
        /// Row and column must be below the counts of definitions; spans are not checked here, and
        /// Arrange trims them to the grid.
        /// </summary>
        public void AddChild(int column, int row, int colSpan, int rowSpan, UIControl control)
        {
            base.AddChild(control);
            if (row >= this.rowDefinitions.Count)
                throw new ArgumentException("Row greater than defined");
            if (column >= this.columnDefinitions.Count)
                throw new ArgumentException("Colulmn greater than defined");
            Grid.GridItem gridItem = new Grid.GridItem();
            gridItem.Column = column;
            gridItem.Row = row;
            gridItem.ColumnSpan = colSpan;
            gridItem.RowSpan = rowSpan;
            gridItem.Control = control;
            this.items.Add(gridItem);
        }

        public void AddChild(int column, int row, UIControl control)
        {
            this.AddChild(column, row, 1, 1, control);
        }

        /// <summary>
        /// Puts a control in the cell, and the place among the children, of another, which leaves
        /// the grid.
        /// </summary>
        internal void ReplaceChild(UIControl control, UIControl replacement)
        {
            // The control must be in the grid, both as a child and as an item.
            this.items.Find(i => i.Control == control).Control = replacement;
            this.Children[this.Children.IndexOf(control)] = replacement;
            control.Parent = null;
            replacement.Parent = this;
            this.InvalidateLayout();
        }

        /// <summary>
        /// Drops the control's item and then the child; a control that has no item stays in
        /// Children.
        /// </summary>
        internal void RemoveChild(UIControl control)
        {
            for (int index = 0; index < this.items.Count; ++index)
            {
                if (this.items[index].Control == control)
                {
                    this.items.RemoveAt(index);
                    base.RemoveChild(control);
                }
            }
        }

        /// <summary>
        /// Any real change of bounds makes the next Update or Render lay the children out again.
        /// </summary>
        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            this.measured = false;
        }

        internal override void InvalidateLayout()
        {
            base.InvalidateLayout();
            this.measured = false;
        }

        /// <summary>
        /// Sizes the rows and columns from their definitions (a star takes its share of the space
        /// the others leave; no definitions make one cell) and places each child in its cell,
        /// inside its margin and, when it has a size of its own, by its alignment. A child its owner
        /// hid stays hidden.
        /// </summary>
        private void Arrange()
        {
            this.measured = true;
            this.arrangedCount = this.Children.Count;
            if (!this.layoutEnabled)
                return;
            Rectangle bounds = this.Bounds;
            int[] columnStarts, columnSizes, rowStarts, rowSizes;
            // Gives the start and size of each column and row; e.g. starts [0, 200] and sizes
            // [200, 600] over a width of 800.
            GridDefinitionBase.Measure(this.columnDefinitions, bounds.Width, out columnStarts, out columnSizes);
            GridDefinitionBase.Measure(this.rowDefinitions, bounds.Height, out rowStarts, out rowSizes);
            foreach (UIControl control in this.Children)
            {
                GridItem item = this.items.Find(i => i.Control == control) ?? new GridItem { Control = control, ColumnSpan = 1, RowSpan = 1 };
                // Spans are at least 1 and stop at the last column or row; e.g. column 0 with span
                // 5 in a two-column grid ends at column 1.
                int lastColumn = Math.Min(item.Column + Math.Max(1, item.ColumnSpan), columnStarts.Length) - 1;
                int lastRow = Math.Min(item.Row + Math.Max(1, item.RowSpan), rowStarts.Length) - 1;
                Margin margin = control.Margin;
                int x = bounds.X + columnStarts[item.Column] + margin.Left;
                int y = bounds.Y + rowStarts[item.Row] + margin.Top;
                // With the columns above and the grid at X 50, a child in column 1 starts at 250
                // plus its left margin and is 600 wide less both margins.
                int width = columnStarts[lastColumn] + columnSizes[lastColumn] - columnStarts[item.Column] - margin.Left - margin.Right;
                int height = rowStarts[lastRow] + rowSizes[lastRow] - rowStarts[item.Row] - margin.Top - margin.Bottom;
                // A child with its own width, smaller than the cell and not stretched, is placed
                // by its alignment; e.g. width 200 centred in 600 moves 200 to the right.
                if (control.Width > 0 && control.HorizontalAlignment != HorizontalAlignment.Stretch && control.Width < width)
                {
                    int free = width - (int)control.Width;
                    x += control.HorizontalAlignment == HorizontalAlignment.Center ? free / 2 : control.HorizontalAlignment == HorizontalAlignment.Right ? free : 0;
                    width = (int)control.Width;
                }
                if (control.Height > 0 && control.VerticalAlignment != VerticalAlignment.Stretch && control.Height < height)
                {
                    int free = height - (int)control.Height;
                    y += control.VerticalAlignment == VerticalAlignment.Center ? free / 2 : control.VerticalAlignment == VerticalAlignment.Bottom ? free : 0;
                    height = (int)control.Height;
                }
                // Negative sizes from large margins become 0. Setting Bounds makes the child
                // visible, so a child its owner hid is hidden again here.
                control.Bounds = new Rectangle(x, y, Math.Max(0, width), Math.Max(0, height));
                if (control.Hidden)
                    control.Visibility = false;
            }
        }

        public override void Update(float p)
        {
            // Arranges before the children update, so they run with current bounds.
            if (!this.measured || this.arrangedCount != this.Children.Count)
                this.Arrange();
            base.Update(p);
        }

        public override void Render(RenderingContext context)
        {
            if (!this.measured || this.arrangedCount != this.Children.Count)
                this.Arrange();
            base.Render(context);
            if (!this.showLines)
                return;

            foreach (RowDefinition row in this.rowDefinitions)
            {
                // Lines use the definitions' own edges offset by the grid's position, one outline
                // for each cell.
                int top = base.TransformedBoundsY + row.Top;
                int bottom = base.TransformedBoundsY + row.Bottom;
                foreach (ColumnDefinition col in this.columnDefinitions)
                {
                    int left = base.TransformedBoundsX + col.Left;
                    int right = base.TransformedBoundsX + col.Right;
                    context.DrawLine(new Vector2(left, bottom), new Vector2(left, top), AirTrafficControllerPageControl.Background); // left
                    context.DrawLine(new Vector2(left, top), new Vector2(right, top), AirTrafficControllerPageControl.Background); // top
                    context.DrawLine(new Vector2(right, top), new Vector2(right, bottom), AirTrafficControllerPageControl.Background); // right
                    context.DrawLine(new Vector2(right, bottom), new Vector2(left, bottom), AirTrafficControllerPageControl.Background); // bottom
                }
            }
        }

        public bool DisableSmartScaling
        {
            set { this.disableSmartScaling = value; }
        }

        public bool ShowLines
        {
            set { this.showLines = value; }
        }

        private class GridItem
        {
            private int column;
            private int row;
            private UIControl control;
            private int columnSpan;
            private int rowSpan;
            public int Column { get { return this.column; } set { this.column = value; } }
            public int Row { get { return this.row; } set { this.row = value; } }
            public UIControl Control { get { return this.control; } set { this.control = value; } }
            public int ColumnSpan { get { return this.columnSpan; } set { this.columnSpan = value; } }
            public int RowSpan { get { return this.rowSpan; } set { this.rowSpan = value; } }
        }
    }
}
