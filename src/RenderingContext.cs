using System;
using System.Collections.Generic;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway;

namespace Alvatec.Framework
{
    /// <summary>
    /// Everything a control draws goes through here: one sprite batch per frame, a white pixel
    /// for plain shapes, and text in the fonts of FontHelper.
    /// </summary>
    public class RenderingContext
    {
        public RenderingContext(Game game)
        {
            Game = game;
            SpriteBatch = new SpriteBatch(game.GraphicsDevice);
            Texture = new Texture2D(game.GraphicsDevice, 1, 1);
            Texture.SetData(new[] { Color.White });
        }

        public Game Game { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }

        /// <summary>
        /// A white pixel, stretched and tinted to draw filled rectangles and lines.
        /// </summary>
        public Texture2D Texture { get; private set; }

        /// <summary>
        /// Applied to every colour drawn until it is set again.
        /// </summary>
        public float Opacity { get; set; } = 1f;

        public Rectangle Bounds { get { return Game.GraphicsDevice.Viewport.Bounds; } }

        /// <summary>
        /// Pixels to a point of the reference screen.
        /// </summary>
        public float ResolutionScale { get { return UiDevice.Instance.GetPixels(1); } }

        /// <summary>
        /// The areas a lesson lays over the screen around the control it speaks of; its focus
        /// rectangle is the same layer.
        /// </summary>
        public Highlight Highlight { get; } = new Highlight();
        public Highlight FocusRectangle { get { return Highlight; } }

        public void Begin()
        {
            Opacity = 1f;
            scissors.Clear();
            BeginBatch();
        }

        readonly Stack<Rectangle> scissors = new Stack<Rectangle>();
        static readonly RasterizerState ScissorState = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };

        void BeginBatch()
        {
            if (scissors.Count > 0)
                Game.GraphicsDevice.ScissorRectangle = scissors.Peek();
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, scissors.Count > 0 ? ScissorState : null);
        }

        /// <summary>
        /// Nothing drawn until the matching pop falls outside the rectangle; with intersect set it
        /// also stays inside the rectangles pushed before.
        /// </summary>
        public void PushScissorRectangle(Rectangle rectangle, bool intersect)
        {
            SpriteBatch.End();
            if (intersect && scissors.Count > 0)
                rectangle = Rectangle.Intersect(rectangle, scissors.Peek());
            scissors.Push(Rectangle.Intersect(rectangle, Bounds));
            BeginBatch();
        }

        public void PopScissorRectangle()
        {
            SpriteBatch.End();
            scissors.Pop();
            BeginBatch();
        }

        public void End()
        {
            SpriteBatch.End();
        }

        public void Draw(Texture2D texture, Rectangle bounds, Color color)
        {
            SpriteBatch.Draw(texture, bounds, color * Opacity);
        }

        public void DrawRectangle(Rectangle bounds, Color color)
        {
            Draw(Texture, bounds, color);
        }

        /// <summary>
        /// The edges of bounds, width pixels thick on its inside, drawn through spriteBatch.
        /// </summary>
        public void DrawBorder(SpriteBatch spriteBatch, Rectangle bounds, int width, Color color)
        {
            color *= Opacity;
            spriteBatch.Draw(Texture, new Rectangle(bounds.X, bounds.Y, bounds.Width, width), color);
            spriteBatch.Draw(Texture, new Rectangle(bounds.X, bounds.Bottom - width, bounds.Width, width), color);
            spriteBatch.Draw(Texture, new Rectangle(bounds.X, bounds.Y, width, bounds.Height), color);
            spriteBatch.Draw(Texture, new Rectangle(bounds.Right - width, bounds.Y, width, bounds.Height), color);
        }

        public void DrawLine(Vector2 from, Vector2 to, Color color)
        {
            Vector2 d = to - from;
            SpriteBatch.Draw(Texture, from, null, color * Opacity, (float)Math.Atan2(d.Y, d.X), Vector2.Zero, new Vector2(d.Length(), 1), SpriteEffects.None, 0);
        }

        public Vector2 MeasureString(string text, float size)
        {
            return FontHelper.Get(0, size).MeasureString(text);
        }

        /// <summary>
        /// Draws one line of text aligned in bounds; with clip set, text wider than the bounds is
        /// cut short (with an ellipsis unless trimming is None).
        /// </summary>
        public void DrawString(int font, float size, string text, Rectangle bounds, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Trimming trimming, bool clip, Color color)
        {
            if (string.IsNullOrEmpty(text))
                return;
            SpriteFontBase spriteFont = FontHelper.Get(font, size);
            Vector2 extent = spriteFont.MeasureString(text);
            if (clip && extent.X > bounds.Width)
            {
                string ellipsis = trimming == Trimming.None ? string.Empty : "...";
                while (text.Length > 0 && spriteFont.MeasureString(text + ellipsis).X > bounds.Width)
                    text = text.Substring(0, text.Length - 1);
                text += ellipsis;
                extent = spriteFont.MeasureString(text);
            }
            float x = bounds.X;
            if (horizontalAlignment == HorizontalAlignment.Center)
                x += (bounds.Width - extent.X) / 2;
            else if (horizontalAlignment == HorizontalAlignment.Right)
                x += bounds.Width - extent.X;
            float y = bounds.Y;
            if (verticalAlignment == VerticalAlignment.Center)
                y += (bounds.Height - spriteFont.LineHeight) / 2;
            else if (verticalAlignment == VerticalAlignment.Bottom)
                y += bounds.Height - spriteFont.LineHeight;
            SpriteBatch.DrawString(spriteFont, text, new Vector2((int)x, (int)y), color * Opacity);
        }

        public void DrawString(int font, string text, Rectangle bounds, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Trimming trimming, bool clip, Color color)
        {
            DrawString(font, 0, text, bounds, horizontalAlignment, verticalAlignment, trimming, clip, color);
        }

        /// <summary>
        /// Text at a point, in the font's own size.
        /// </summary>
        public void DrawString(string text, int font, Color color, Vector2 position)
        {
            SpriteBatch.DrawString(FontHelper.Get(font, 0), text, position, color * Opacity);
        }
    }

    /// <summary>
    /// Rectangles drawn over everything in one colour, whose opacity pulses between the minimum
    /// and maximum alpha; setting the colour starts a new set.
    /// </summary>
    public class Highlight
    {
        readonly List<Rectangle> rectangles = new List<Rectangle>();
        Color color;

        public Color Color
        {
            get { return color; }
            set { color = value; rectangles.Clear(); }
        }

        public byte MinimumAlpha { get; set; } = 64;
        public byte MaximumAlpha { get; set; } = 160;
        public IList<Rectangle> Rectangles { get { return rectangles; } }

        public void Draw(Rectangle rectangle)
        {
            rectangles.Add(rectangle);
        }

        public void Render(RenderingContext context, double seconds)
        {
            float pulse = (float)(Math.Sin(seconds * 4) + 1) / 2;
            var shade = new Color(color, (int)MathHelper.Lerp(MinimumAlpha, MaximumAlpha, pulse));
            if (color.A > 0)
                foreach (var rectangle in rectangles)
                    context.DrawRectangle(rectangle, shade);
        }
    }
}
