using System;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    /// <summary>
    /// A stack of children from top to bottom, seen through the viewer's bounds. A finger that
    /// goes up or down further than a few pixels and that no child keeps for itself scrolls the
    /// children, within their length; taps and other moves go on to the children.
    /// </summary>
    public class ScrollViewer : LayoutStack
    {
        float scrollOffset;
        float dragStartOffset;
        float dragStartY;
        bool scrolling;

        public ScrollViewer()
        {
            Orientation = StackLayoutOrientation.Vertical;
            ClipChildren = true;
        }

        protected override float ScrollOffset { get { return scrollOffset; } }

        /// <summary>
        /// True while the viewer passes the finger on to its children instead of scrolling.
        /// </summary>
        public bool ForwardsScrolling { get { return !scrolling; } }

        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            base.OnFingerMoved(e);
            if (!scrolling)
            {
                Vector2 start = UIManager.Instance.GetPressPosition(e.ID);
                if (Math.Abs(e.Position.Y - start.Y) <= UiDevice.Instance.GetPixels(8f))
                    return;
                scrolling = true;
                dragStartY = start.Y;
                dragStartOffset = scrollOffset;
            }
            e.Handled = true;
            scrollOffset = MathHelper.Clamp(dragStartOffset - (e.Position.Y - dragStartY), 0, Math.Max(0, ContentLength - Bounds.Height));
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            base.OnFingerReleased(e);
            scrolling = false;
        }
    }
}
