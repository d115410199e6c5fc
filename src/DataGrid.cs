/*
 * A table control built from a header grid stacked above a list box, both children of this
 * container. The columns are DataGridColumnDefinition entries; their measured Left and ActualWidth
 * place the header texts, each row's cells and the hit test for taps. Each frame Update refreshes
 * the header, then measures the columns against the list's width before the children update. The
 * list box's rendering callback draws every cell itself, or hands it to CellRendering. Setting
 * ItemsSource copies the sequence into a list and repopulates the list box.
 */
using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Draws one cell: the row's item, the cell's text, its column, the row's and the cell's
    /// bounds on screen and the text colour.
    /// </summary>
    public delegate void RenderingCellDelegate(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground);

    /// <summary>
    /// Carries the selected item and the index of the column under the touch, which is -1 when no
    /// column matched.
    /// </summary>
    public class CellTappedEventArgs : EventArgs
    {
        public CellTappedEventArgs(object item, int columnIndex)
        {
            Item = item;
            ColumnIndex = columnIndex;
        }

        public object Item { get; private set; }
        public int ColumnIndex { get; private set; }
    }

    /// <summary>
    /// A table: a header row with the columns' headers over a list box with one row per item of
    /// ItemsSource, each cell showing its column's value of the item. A tap selects a row and
    /// reports the cell.
    /// </summary>
    public partial class DataGrid : ContainerControl
    {
        /// <summary>
        /// The columns in display order; a rebuilt header grid gets a new list holding these same
        /// definitions.
        /// </summary>
        List<DataGridColumnDefinition> columns = new List<DataGridColumnDefinition>();
    
        protected Grid headerGrid;
        protected ListBox listBox;

        List<object> internalList;
        object _itemsSource;
        bool showHeader;
        int headerHeight;

        public event EventHandler SelectedIndexChanged = delegate { };
    
        public event EventHandler<CellTappedEventArgs> CellTapped = delegate { };

        /// <summary>
        /// The new list box gets the same three handlers as the one made in the constructor, and
        /// the layout is redone so it takes the area below the header.
        /// </summary>
        public ListBox ListBox
        {
            get { return listBox; }
            set
            {
                RemoveChild(listBox);
                listBox = value;
                listBox.RenderingItem += listBox_RenderingItem;
                listBox.SelectedIndexChanged += listBox_SelectedIndexChanged;
                listBox.Tapped += listBox_Tapped;
                AddChild(listBox);
                OnBoundsChanged();
            }
        }

        public object SelectedItem
        {
            get { return listBox.SelectedItem; }
            set { listBox.SelectedItem = value; }
        }

        public int HeaderHeight
        {
            set { headerHeight = value; OnBoundsChanged(); }
        }

        /// <summary>
        /// The rows: a sequence of items, read again each time it is set.
        /// </summary>
        public object ItemsSource
        {
            get { return _itemsSource; }
            set { _itemsSource = value; UpdateSource(); }
        }

        public List<DataGridColumnDefinition> Columns { get { return columns; } }

        public Color Foreground { get; set; }
        public Color HeaderForeground { get; set; }
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Fills every second row when its alpha is not zero.
        /// </summary>
        public Color AlternateBackground { get; set; }

        public float RowHeight
        {
            get { return listBox.ItemHeight; }
            set { listBox.ItemHeight = (int)value; }
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            Rectangle bounds = Bounds;
            // The header takes at most the control's height, and nothing when hidden. With a
            // 300-pixel control and a 36-pixel header, the list starts 36 pixels down and is 264
            // tall.
            int header = showHeader ? Math.Min(headerHeight, bounds.Height) : 0;
            headerGrid.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, header);
            headerGrid.IsVisible = showHeader;
            listBox.Bounds = new Rectangle(bounds.X, bounds.Y + header, bounds.Width, bounds.Height - header);
        }

        /// <summary>
        /// One text block per column in the header, holding the column's header text.
        /// </summary>
        void RefreshHeaderState()
        {
            // A column count that differs from the header's child count means columns were added
            // or removed. The whole header is then rebuilt with one text block per column and laid
            // out again.
            if (headerGrid.Children.Count != columns.Count)
            {
                headerGrid.Dispose();
                RemoveChild(headerGrid);
                headerGrid = new Grid();
                // This compiles because each DataGridColumnDefinition is a ColumnDefinition; the
                // header columns are the table's own definitions, so header texts line up with the
                // cells.
                headerGrid.ColumnDefinitions = new List<ColumnDefinition>(columns);
                headerGrid.RowDefinitions.Add(new RowDefinition { HasStar = true });
                for (int i = 0; i < columns.Count; i++)
                    headerGrid.AddChild(i, 0, new TextBlock { VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(6, 0) });
                AddChild(headerGrid);
                OnBoundsChanged();
            }
            // This runs on every update, so renamed headers, changed alignments and a new
            // HeaderForeground appear on the next frame.
            for (int i = 0; i < columns.Count; i++)
            {
                var header = (TextBlock)headerGrid.Children[i];
                header.Text = columns[i].Header;
                header.TextAlignment = columns[i].HorizontalAlignment;
                header.Foreground = HeaderForeground;
            }
        }

        protected virtual void UpdateSource()
        {
            // A fresh list every time; a null or non-enumerable source leaves it empty, and the
            // list box shows no rows.
            internalList = new List<object>();
            var source = _itemsSource as System.Collections.IEnumerable;
            if (source != null)
            {
                foreach (object item in source)
                    internalList.Add(item);
            }
            listBox.Populate(internalList);
        }

        public DataGrid()
        {
            listBox = new ListBox(Bounds);
            listBox.RenderingItem += listBox_RenderingItem;
            listBox.SelectedIndexChanged += listBox_SelectedIndexChanged;
            listBox.Tapped += listBox_Tapped;
            headerGrid = new Grid();
            AddChild(headerGrid);
            AddChild(listBox);
            showHeader = true;
            headerHeight = (int)UiDevice.Instance.GetPixels(36);
            Foreground = UIResources.TextForegroundColor;
            HeaderForeground = UIResources.InactiveForegroundColor;
        }

        /// <summary>
        /// The tap has selected the row under the finger; the cell is the column under it.
        /// </summary>
        void listBox_Tapped(object sender, System.EventArgs e)
        {
            // A tap without touch data reports column -1. Otherwise every column is tested and the
            // last one containing X wins. With the list at X 100 and a column at Left 200 and 150
            // wide, X 320 falls in [300, 450).
            var touch = e as TouchActionEventArgs;
            int columnIndex = -1;
            for (int i = 0; touch != null && i < columns.Count; i++)
            {
                int left = listBox.Bounds.X + columns[i].Left;
                if (touch.Position.X >= left && touch.Position.X < left + columns[i].ActualWidth)
                    columnIndex = i;
            }
            // The item reported is whatever the list box holds as selected when the tap arrives.
            CellTapped(this, new CellTappedEventArgs(listBox.SelectedItem, columnIndex));
        }

        void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedIndexChanged(this, e);
        }

        public event RenderingCellDelegate CellRendering;

        /// <summary>
        /// Each cell goes to the CellRendering handler when there is one, else its text is drawn
        /// aligned as its column says. Without columns the row shows the item's text.
        /// </summary>
        void listBox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
            // Odd rows get the alternate fill when it is not transparent, except the selected row.
            if (rowIndex % 2 == 1 && AlternateBackground.A > 0 && rowIndex != list.SelectedIndex)
                context.DrawRectangle(bounds, AlternateBackground);
            // An enabled list draws in the grid's Foreground; a disabled one keeps the colour the
            // list box passed in.
            if (list.Enabled)
                foreground = Foreground;
            if (columns.Count == 0)
            {
                Rectangle textBounds = bounds;
                textBounds.Inflate(-6, 0);
                context.DrawString(Font, FontSize, item == null ? null : item.ToString(), textBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
                return;
            }
            for (int i = 0; i < columns.Count; i++)
            {
                DataGridColumnDefinition column = columns[i];
                // The cell takes the column's measured Left and ActualWidth within the row, and
                // the row's full height.
                var cellBounds = new Rectangle(bounds.X + column.Left, bounds.Y, column.ActualWidth, bounds.Height);
                string value = column.GetText(item);
                // An attached handler replaces the default drawing for every cell; it also gets
                // the cell's text from the column.
                if (CellRendering != null)
                {
                    CellRendering(this, context, item, value, column, bounds, i, cellBounds, foreground);
                    continue;
                }
                Rectangle textBounds = cellBounds;
                // Six pixels of padding on each side of the cell text.
                textBounds.Inflate(-6, 0);
                context.DrawString(Font, FontSize, value, textBounds, column.HorizontalAlignment, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
            }
        }

        public void SetColumnText(int index, string str)
        {
            columns[index].Header = str;
        }

        public void SetColumnTextAlignment(int index, HorizontalAlignment alignment)
        {
            columns[index].HorizontalAlignment = alignment;
        }

        public void AddColumn(DataGridColumnDefinition columnDefinition)
        {
            columns.Add(columnDefinition);
        }

        /// <summary>
        /// Columns added or renamed since the last frame show in the header, and the columns are
        /// measured across the rows.
        /// </summary>
        public override void Update(float p)
        {
            RefreshHeaderState();
            int[] starts, sizes;
            // The columns are measured against the list box's width, the same width the rows are
            // drawn in.
            GridDefinitionBase.Measure(columns, listBox.Bounds.Width, out starts, out sizes);
            base.Update(p);
        }

        public override void Render(RenderingContext context)
        {
            if (BackgroundColor.A > 0)
                context.DrawRectangle(Bounds, BackgroundColor);
            base.Render(context);
        }

        public int SelectedIndex
        {
            get { return listBox.SelectedIndex; }
            set { listBox.SelectedIndex = value; }
        }
    
        internal void BringSelectedItemIntoView()
        {
            listBox.ScrollIntoView(listBox.SelectedIndex);
        }

        /// <summary>
        /// Hiding the header gives its height back to the list on the relayout.
        /// </summary>
        public bool ShowHeader
        {
            set { showHeader = value; OnBoundsChanged(); }
        }
    }
}
