using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class Image : UIControl
    {
        /// <summary>
        /// Width-to-height ratio of the shown bitmap, stored for use when the bounds change.
        /// </summary>
        float currentAspectRatio;
        string _source;
        Stretch stretch;
        Color color;
        /// <summary>
        /// Loaded texture; Dispose runs when the image is torn down.
        /// </summary>
        Texture2D bitmap;
        float rotation;
        float scale;

        public Stretch Stretch
        {
            set { }
        }

        public Color Color
        {
            set { }
        }

        public string Source
        {
            set { }
        }

        /// <summary>
        /// Runs when the bounds change, so the drawing can be fitted to the new size.
        /// </summary>
        protected override void OnBoundsChanged()
        {
        }

        public override void Render(RenderingContext context)
        {
        }

        public Image()
        {
        }

        public override void Dispose()
        {
        }

        public Texture2D Bitmap
        {
            set { }
        }

        public float Rotation
        {
            set { }
        }

        public float Scale
        {
            set { }
        }
    }
}
