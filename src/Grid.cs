namespace Alvatec.InfiniteRunway
{
    using System;
    using System.Collections.Generic;
    using Alvatec.Framework;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Container that places children in cells made from column and row definitions, with optional
    /// spans.
    /// </summary>
    public class Grid : ContainerControl
    {
        private List<GridItem> items = new List<GridItem>();
        private bool measured;
        private Size currentSize = new Size(0, 0);
        private List<ColumnDefinition> columnDefinitions;
        private List<RowDefinition> rowDefinitions;
        private bool disableSmartScaling;
        private bool showLines;
        private bool layoutEnabled;

        public List<ColumnDefinition> ColumnDefinitions
        {
            set
            {
                this.columnDefinitions = value;
                this.measured = false;
                this.OnTransformedBoundsChanged();
            }
        }

        public List<RowDefinition> RowDefinitions
        {
            set
            {
                this.rowDefinitions = value;
                this.measured = false;
                this.OnTransformedBoundsChanged();
            }
        }

        /// <summary>
        /// Setting false after a measure does nothing; otherwise layout is refreshed.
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

        public void AddChild(int column, int row, int colSpan, int rowSpan, UIControl control)
        {
            // The child is added before the range checks, so an out-of-range cell throws and
            // leaves the child in the container without a cell. Negative indexes are not rejected.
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

        internal void RemoveChild(UIControl control)
        {
            // Index is not stepped back after RemoveAt, so the entry right after a removed match
            // is skipped.
            for (int index = 0; index < this.items.Count; ++index)
            {
                if (this.items[index].Control == control)
                {
                    this.items.RemoveAt(index);
                    base.RemoveChild(control);
                }
            }
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
            if (!this.showLines)
                return;

            // Draws each cell's four edges in the page background colour; neighbouring cells draw
            // their shared edges twice.
            foreach (RowDefinition row in this.rowDefinitions)
            {
                int top = base.TransformedBoundsY + (int)row.Top;
                int bottom = base.TransformedBoundsY + (int)row.Bottom;
                foreach (ColumnDefinition col in this.columnDefinitions)
                {
                    int left = base.TransformedBoundsX + (int)col.Left;
                    int right = base.TransformedBoundsX + (int)col.Right;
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
            public int Column { set { this.column = value; } }
            public int Row { set { this.row = value; } }
            public UIControl Control { get { return this.control; } set { this.control = value; } }
            public int ColumnSpan { set { this.columnSpan = value; } }
            public int RowSpan { set { this.rowSpan = value; } }
        }
    }
}
