/*
 * A small scrolling line graph. Values are added one at a time, and the list is capped at the
 * bounds' width in pixels, so each value owns one column. The lowest and highest values are
 * recomputed after every change. Render draws through the rendering context taken from the running
 * game at construction, scaling every value between those extremes to the box's height.
 * GraphicsManager owns these items: it adds their values and sets their bounds before each render.
 */
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class GraphicItem
    {
        protected RenderingContext context;
        private string name;
        private Color color;

        /// <summary>
        /// The extremes of the current data, 0 when it is empty; Render scales between them.
        /// </summary>
        float Min;
        float Max;

        public string Name
        {
            set
            {
                this.name = value;
            }
        }

        public Color Color
        {
            set
            {
                this.color = value;
            }
        }

        /// <summary>
        /// Draws through the game's rendering context, when there is a game.
        /// </summary>
        public GraphicItem()
        {
            // The list starts empty, so Render draws no segment until it holds two values.
            this.data = new List<float>();
            if (InfiniteRunwayGame.Instance != null)
            {
                this.context = InfiniteRunwayGame.Instance.RenderingContext;
            }
        }

        object propertyDescriptorOwner;

        public object PropertyDescriptorOwner
        {
            set
            {
                this.propertyDescriptorOwner = value;
            }
        }

        Microsoft.Xna.Framework.Rectangle bounds;

        public Microsoft.Xna.Framework.Rectangle Bounds
        {
            set
            {
                this.bounds = value;
            }
        }

        List<float> data;

        /// <summary>
        /// The values, the oldest first: one a pixel of the width, the newest at the right.
        /// </summary>
        public List<float> Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                this.CalculateMinMax();
            }
        }

        /// <summary>
        /// Integer division, read once when the item is built: a screen 1920 pixels wide gives 12.
        /// </summary>
        int fontSize = UiDevice.Instance.ScreenWidth/150;

        void CalculateMinMax()
        {
            // Enumerable.Min and Max throw on an empty sequence, hence the count check.
            this.Min = this.data.Count == 0 ? 0f : this.data.Min();
            this.Max = this.data.Count == 0 ? 0f : this.data.Max();
        }

        /// <summary>
        /// Adds the value, then drops the single oldest one when the count exceeds the width: with
        /// a width of 256, the 257th value pushes out the first. Min and Max are then rescanned
        /// over the whole list.
        /// </summary>
        public void AddValue(float value)
        {
            this.data.Add(value);
            if (this.data.Count > this.bounds.Width)
            {
                this.data.RemoveAt(0);
            }
            this.CalculateMinMax();
        }

        /// <summary>
        /// The values as a line from the lowest at the foot to the highest at the top, over a dark
        /// box with the name, and the highest and lowest values at the right.
        /// </summary>
        public void Render()
        {
            if (this.context == null)
            {
                return;
            }
            this.context.DrawRectangle(this.bounds, new Color(0, 0, 0, 140));
            // When all values are equal the range is taken as 1, so the line lies flat along the
            // bottom instead of dividing by zero.
            float range = this.Max > this.Min ? this.Max - this.Min : 1f;
            for (int i = 1; i < this.data.Count; i++)
            {
                // Worked example: Min 2, Max 6 and height 64 put a value of 4 at (4 − 2) / 4 × 64
                // = 32 pixels above the bottom. Value i sits at x offset i, one pixel per value.
                Vector2 from = new Vector2(this.bounds.X + i - 1, this.bounds.Bottom - (this.data[i - 1] - this.Min) / range * this.bounds.Height);
                Vector2 to = new Vector2(this.bounds.X + i, this.bounds.Bottom - (this.data[i] - this.Min) / range * this.bounds.Height);
                this.context.DrawLine(from, to, this.color);
            }
            // Labels go over the line: the name at top left, then the highest value at top right
            // and the lowest at bottom right, each with up to two decimals.
            this.context.DrawString(0, this.fontSize, this.name, this.bounds, HorizontalAlignment.Left, VerticalAlignment.Top, Trimming.CharacterEllipsis, true, Color.White);
            this.context.DrawString(0, this.fontSize, this.Max.ToString("0.##"), this.bounds, HorizontalAlignment.Right, VerticalAlignment.Top, Trimming.None, true, this.color);
            this.context.DrawString(0, this.fontSize, this.Min.ToString("0.##"), this.bounds, HorizontalAlignment.Right, VerticalAlignment.Bottom, Trimming.None, true, this.color);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the list and context exist before the
        /// name, bounds and colour are set.
        /// </summary>
        public GraphicItem(string name, Microsoft.Xna.Framework.Rectangle bounds, Color col)
            : this()
        {
            this.name = name;
            this.bounds = bounds;
            this.color = col;
        }
    }
}
