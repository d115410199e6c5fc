/*
 * A control that draws one texture fitted into its bounds, with a tint, rotation and scale.
 * FitBitmap works out the drawing rectangle whenever the bounds, the stretch mode or the texture
 * change. Render then draws around that rectangle's centre, rotating about the texture's middle.
 */
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class Image : UIControl
    {
        float currentAspectRatio;
        string _source;
        Stretch stretch;
        Color color;
        Texture2D bitmap;
        float rotation;
        float scale;

        Rectangle drawBounds;

        public Stretch Stretch
        {
            set { stretch = value; FitBitmap(); }
        }

        public Color Color
        {
            set { color = value; }
        }

        /// <summary>
        /// Name of the picture, loaded through the pages' shared content cache.
        /// </summary>
        public string Source
        {
            // The texture comes from PageBase.ContentCache, and the Bitmap setter refits it.
            set { _source = value; Bitmap = PageBase.ContentCache.Load<Texture2D>(value); }
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            FitBitmap();
        }

        void FitBitmap()
        {
            Rectangle bounds = Bounds;
            drawBounds = bounds;
            // Fill, a missing texture or zero height keep the whole bounds.
            if (stretch != Stretch.Fill && bitmap != null && bounds.Height > 0)
            {
                float boundsRatio = (float)bounds.Width / bounds.Height;
                // None keeps the texture's own size; otherwise the longer side fills the bounds. A
                // 2:1 texture in 300 × 300 has a ratio of 2, above 1, so it draws 300 × 150,
                // centred 75 pixels down.
                var size = stretch == Stretch.None ? new Point(bitmap.Width, bitmap.Height)
                    : currentAspectRatio > boundsRatio ? new Point(bounds.Width, (int)(bounds.Width / currentAspectRatio))
                    : new Point((int)(bounds.Height * currentAspectRatio), bounds.Height);
                drawBounds = new Rectangle(bounds.Center.X - size.X / 2, bounds.Center.Y - size.Y / 2, size.X, size.Y);
            }
        }

        public override void Render(RenderingContext context)
        {
            if (bitmap == null)
                return;
            Rectangle target = drawBounds;
            // Inflate grows each side by half the extra size: a scale of 1.5 on 200 pixels adds 50
            // per side, giving 300.
            target.Inflate((scale - 1) * target.Width / 2, (scale - 1) * target.Height / 2);
            // The origin is the texture's centre, so the destination's position is its centre
            // point, and rotation turns about it.
            context.SpriteBatch.Draw(bitmap, new Rectangle(target.Center.X, target.Center.Y, target.Width, target.Height), null, color * context.Opacity,
                rotation, new Vector2(bitmap.Width / 2f, bitmap.Height / 2f), SpriteEffects.None, 0);
        }

        public Image()
        {
            stretch = Stretch.Uniform;
            color = Color.White;
            scale = 1;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public Texture2D Bitmap
        {
            set
            {
                bitmap = value;
                // A null texture counts as square.
                currentAspectRatio = value == null ? 1 : (float)value.Width / value.Height;
                FitBitmap();
            }
        }

        public float Rotation
        {
            set { rotation = value; }
        }

        public float Scale
        {
            set { scale = value; }
        }
    }
}
