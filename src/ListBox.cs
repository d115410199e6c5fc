using System;
using System.Collections;
using System.Collections.Generic;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    /// <summary>
    /// Draws one row of a list: the item, the row's bounds on screen, its text colour and index.
    /// </summary>
    public delegate void RenderingItemDelegate(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex);

    /// <summary>
    /// Where a list comes to rest when the finger lets go of it after scrolling.
    /// </summary>
    public enum SnapTo
    {
        None,
        ToItems,
    }

    /// <summary>
    /// A list of rows of ItemHeight pixels: a tap selects the row under the finger, a drag scrolls
    /// the rows within their length. Each row is drawn by RenderItem, which hands it to the
    /// RenderingItem handlers or else writes the item's text.
    /// </summary>
    public class ListBox : Alvatec.InfiniteRunway.UIControl
    {
        readonly List<object> items = new List<object>();
        int selectedIndex = -1;
        float scrollOffset;
        float dragStartOffset;
        float dragStartY;
        bool dragging;

        public event RenderingItemDelegate RenderingItem;
        public event EventHandler SelectedIndexChanged = delegate { };

        public ListBox()
        {
            this.ItemHeight = 46;
            this.IsScrollable = true;
            this.HighlightedIndex = -1;
        }

        public ListBox(Rectangle bounds)
            : this()
        {
            this.Bounds = bounds;
        }

        public List<object> Items { get { return this.items; } }

        public int ItemHeight { get; set; }
        public bool IsScrollable { get; set; }
        public SnapTo SnapTo { get; set; }

        /// <summary>
        /// Shown in the middle of the list while it has no items.
        /// </summary>
        public string EmptyText { get; set; }

        /// <summary>
        /// The row drawn lit, e.g. the one under the finger; -1 for none.
        /// </summary>
        public int HighlightedIndex { get; set; }

        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value < -1 || value >= this.items.Count || value == this.selectedIndex)
                    return;
                this.selectedIndex = value;
                this.SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public object SelectedItem
        {
            get { return this.selectedIndex >= 0 ? this.items[this.selectedIndex] : null; }
            set { this.SelectedIndex = this.items.IndexOf(value); }
        }

        /// <summary>
        /// Replaces the items; the list starts again at its top with nothing selected.
        /// </summary>
        public void Populate(IEnumerable content)
        {
            this.items.Clear();
            if (content != null)
            {
                foreach (object item in content)
                    this.items.Add(item);
            }
            this.selectedIndex = -1;
            this.scrollOffset = 0;
        }

        float MaxScrollOffset
        {
            get { return Math.Max(0, this.items.Count * this.ItemHeight - this.Bounds.Height); }
        }

        void ScrollTo(float offset)
        {
            this.scrollOffset = MathHelper.Clamp(offset, 0, this.MaxScrollOffset);
        }

        /// <summary>
        /// Where the row is on screen now, scrolled with the list; it may lie outside the list.
        /// </summary>
        public Rectangle GetItemBounds(int index)
        {
            Rectangle bounds = this.Bounds;
            return new Rectangle(bounds.X, bounds.Y + index * this.ItemHeight - (int)this.scrollOffset, bounds.Width, this.ItemHeight);
        }

        /// <summary>
        /// Scrolls the least that shows the whole row.
        /// </summary>
        internal void ScrollIntoView(int index)
        {
            if (index < 0)
                return;
            float top = index * this.ItemHeight;
            if (top < this.scrollOffset)
                this.ScrollTo(top);
            else if (top + this.ItemHeight > this.scrollOffset + this.Bounds.Height)
                this.ScrollTo(top + this.ItemHeight - this.Bounds.Height);
        }

        int IndexAt(Vector2 point)
        {
            if (!this.Bounds.Contains(point) || this.ItemHeight <= 0)
                return -1;
            int index = (int)((point.Y - this.Bounds.Y + this.scrollOffset) / this.ItemHeight);
            return index < this.items.Count ? index : -1;
        }

        protected virtual void RenderItem(RenderingContext context, int yIndex, object item, Rectangle bounds, Color foregroundColor)
        {
            if (this.RenderingItem != null)
            {
                this.RenderingItem(this, context, item, bounds, foregroundColor, yIndex);
                return;
            }
            Rectangle textBounds = bounds;
            textBounds.Inflate(-8, 0);
            context.DrawString(this.Font, this.FontSize, item == null ? null : item.ToString(), textBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foregroundColor);
        }

        public override void Render(RenderingContext context)
        {
            Rectangle bounds = this.Bounds;
            if (this.items.Count == 0)
            {
                context.DrawString(this.Font, this.FontSize, this.EmptyText, bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, UIResources.InactiveForegroundColor);
                return;
            }
            Color foreground = this.Enabled ? UIResources.TextForegroundColor : UIResources.InactiveForegroundColor;
            context.PushScissorRectangle(bounds, true);
            for (int index = Math.Max(0, (int)this.scrollOffset / Math.Max(1, this.ItemHeight)); index < this.items.Count; index++)
            {
                Rectangle itemBounds = this.GetItemBounds(index);
                if (itemBounds.Y >= bounds.Bottom)
                    break;
                if (index == this.selectedIndex)
                    context.DrawRectangle(itemBounds, UIResources.AccentColor);
                else if (index == this.HighlightedIndex)
                    context.DrawRectangle(itemBounds, UIResources.BackgroundColor2);
                context.DrawRectangle(new Rectangle(itemBounds.X, itemBounds.Bottom - 1, itemBounds.Width, 1), UIResources.InactiveForegroundColor * 0.4f);
                this.RenderItem(context, index, this.items[index], itemBounds, foreground);
            }
            context.PopScissorRectangle();
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            base.OnFingerPressed(e);
            this.dragging = false;
            this.dragStartY = e.Position.Y;
            this.dragStartOffset = this.scrollOffset;
            this.HighlightedIndex = this.IndexAt(e.Position);
        }

        /// <summary>
        /// A finger that goes further than a few pixels up or down scrolls the list and selects
        /// nothing; a list that does not scroll leaves the move to its parents.
        /// </summary>
        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            base.OnFingerMoved(e);
            if (!this.IsScrollable)
                return;
            e.Handled = true;
            float distance = e.Position.Y - this.dragStartY;
            if (!this.dragging && Math.Abs(distance) > UiDevice.Instance.GetPixels(8f))
            {
                this.dragging = true;
                this.HighlightedIndex = -1;
            }
            if (this.dragging)
                this.ScrollTo(this.dragStartOffset - distance);
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            base.OnFingerReleased(e);
            this.HighlightedIndex = -1;
            if (this.dragging && this.SnapTo == SnapTo.ToItems && this.ItemHeight > 0)
                this.ScrollTo((float)Math.Round(this.scrollOffset / this.ItemHeight) * this.ItemHeight);
        }

        /// <summary>
        /// Selects the row under the finger, then raises Tapped; the end of a drag is no tap.
        /// </summary>
        internal override void OnTap(TouchActionEventArgs e)
        {
            if (this.dragging || !this.Enabled)
                return;
            int index = this.IndexAt(e.Position);
            if (index >= 0)
                this.SelectedIndex = index;
            base.OnTap(e);
        }
    }
}
