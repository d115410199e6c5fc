using System;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    public enum StackLayoutOrientation
    {
        Vertical,
        Horizontal,
    }

    /// <summary>
    /// Puts its children one after another, top to bottom or left to right, each across the whole
    /// stack inside its margin. A child is as long as its own Height (or Width) says; children
    /// without one share the length left. A hidden child takes no room.
    /// </summary>
    public class LayoutStack : ContainerControl
    {
        public StackLayoutOrientation Orientation { get; set; }

        /// <summary>
        /// The length of all the children with their margins, after the last layout.
        /// </summary>
        protected int ContentLength { get; private set; }

        /// <summary>
        /// How far the children are moved back along the stack, for a stack that scrolls.
        /// </summary>
        protected virtual float ScrollOffset { get { return 0; } }

        static bool IsHidden(UIControl child)
        {
            return child.Hidden;
        }

        void Arrange()
        {
            bool horizontal = Orientation == StackLayoutOrientation.Horizontal;
            Rectangle bounds = Bounds;
            int fixedLength = 0;
            int sharing = 0;
            foreach (UIControl child in Children)
            {
                if (IsHidden(child))
                    continue;
                Margin margin = child.Margin;
                float length = horizontal ? child.Width : child.Height;
                fixedLength += (horizontal ? margin.Left + margin.Right : margin.Top + margin.Bottom) + (int)Math.Max(0, length);
                if (length <= 0)
                    sharing++;
            }
            int share = sharing > 0 ? Math.Max(0, (horizontal ? bounds.Width : bounds.Height) - fixedLength) / sharing : 0;
            int start = horizontal ? bounds.X : bounds.Y - (int)ScrollOffset;
            int position = start;
            foreach (UIControl child in Children)
            {
                if (IsHidden(child))
                    continue;
                Margin margin = child.Margin;
                float ownLength = horizontal ? child.Width : child.Height;
                int length = ownLength > 0 ? (int)ownLength : share;
                if (horizontal)
                {
                    child.Bounds = new Rectangle(position + margin.Left, bounds.Y + margin.Top, length, Math.Max(0, bounds.Height - margin.Top - margin.Bottom));
                    position += margin.Left + length + margin.Right;
                }
                else
                {
                    child.Bounds = new Rectangle(bounds.X + margin.Left, position + margin.Top, Math.Max(0, bounds.Width - margin.Left - margin.Right), length);
                    position += margin.Top + length + margin.Bottom;
                }
            }
            ContentLength = position - start;
        }

        public override void Update(float p)
        {
            Arrange();
            base.Update(p);
        }

        public override void Render(RenderingContext context)
        {
            Arrange();
            base.Render(context);
        }
    }
}
