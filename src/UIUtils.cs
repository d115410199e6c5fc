/*
 * Static UI helpers scaled against a 1024 x 768 reference screen. RefreshRatio derives width,
 * height and diagonal ratios from the current viewport. DrawImage uses two of those ratios while
 * fitting an image into its bounds, then draws it with the shader pass that matches the enabled,
 * checked and pressed state.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Alvatec.InfiniteRunway
{
    public static partial class UIUtils
    {
        #region Constants

        #region Constants

        public static float ReferenceDPI;

        public static int LargeText;
        public static int MediumText;
        public static int NormalText;
        public static int SmallText;
        public static int TinyText;

        #endregion
        #region Colors

        /// <summary>
        /// The color of a transparent control background.
        /// </summary>

        public static Color TransparentBackground;

        /// <summary>
        /// The color used to highlight some controls (selected items for example)
        /// </summary>

        public static Color HighlightColor;

        #endregion Colors

        #endregion Constants

        #region Fields

        /// <summary>
        /// The screen size over the reference size on each axis and on the diagonal.
        /// </summary>
        private static float ratioX;
        private static float ratioY;
        private static float ratioXY;

        private static int lastWidth;
        private static int lastHeight;

        /// <summary>
        /// Set through ScalingType; it starts as ScalingX.
        /// </summary>
        private static ScalingType usedScalingType = ScalingType.ScalingX;

        #endregion Fields

        #region Methods

        #region Methods

        private static void RefreshRatio()
        {
            // For a 2048 x 1536 viewport all three ratios are 2: the reference diagonal is
            // sqrt(1024² + 768²) = 1280, and the viewport's diagonal is 2560.
            ratioX = (float)GraphicsContext.Current.GraphicsDevice.Viewport.Width / 1024;
            ratioY = (float)GraphicsContext.Current.GraphicsDevice.Viewport.Height / 768;
            ratioXY = (float)Math.Sqrt((GraphicsContext.Current.GraphicsDevice.Viewport.Width * GraphicsContext.Current.GraphicsDevice.Viewport.Width) + (GraphicsContext.Current.GraphicsDevice.Viewport.Height * GraphicsContext.Current.GraphicsDevice.Viewport.Height))
                  / (float)Math.Sqrt((1024 * 1024) + (768 * 768));
        }
        #endregion Methods

        internal static void DrawImage(RenderingContext context, Rectangle bounds, Texture2D image,
            bool preserveImageAspectRatio, float imageScale, bool enabled, bool isChecked, bool fingerDown,
            ref Color foregroundColor, ref Color disabledForegroundColor)
        {
            var spriteBatch = context.SpriteBatch;

            var transform = spriteBatch.Transform;

            var imageBounds = bounds;

            if (preserveImageAspectRatio)
            {
                // Width over height, so a value above 1 means a wide image.
                var imageRatio = (float)image.Width / image.Height;

                var x = imageBounds.X;
                var y = imageBounds.Y;
                var width = imageBounds.Width;
                var height = imageBounds.Height;

                // The longer side fills the bounds. For example, a 100x50 image in 80x80 bounds
                // gets height 40 and is moved down by 20; a tall image is moved right the same way.
                if (imageRatio > 1.0f)
                {
                    height = (int)(width / imageRatio);
                }
                else
                {
                    width = (int)(height * imageRatio);
                }

                // Centres the fitted image; the sprite batch's translation is added only on this
                // aspect-preserving path.
                x += (imageBounds.Width - width) / 2;
                y += (imageBounds.Height - height) / 2;

                if (transform != null)
                {
                    x = (int)(x + transform.Translation.X);
                    y = (int)(y + transform.Translation.Y);
                }

                imageBounds = new Rectangle(x, y, width, height);
            }

            float scale = 1.0f;

            var imageWidth = (float)image.Width;
            var imageHeight = (float)image.Height;

            // An image wider than narrow bounds (under 40 reference units once scaled) is shrunk
            // to the width of the bounds and centred. With both ratios at 1, a 64 x 64 image in
            // bounds 32 wide gets scale 0.5 and becomes 32 x 32.
            if (imageWidth > imageBounds.Width && (imageBounds.Width * ratioY) < 40 * ratioX)
            {
                scale = imageBounds.Width / imageWidth;

                imageWidth *= scale;
                imageHeight *= scale;

                imageBounds.X += (int)((imageBounds.Width - imageWidth) * .5f);
                imageBounds.Width = (int)imageWidth;
                imageBounds.Y += (int)((imageBounds.Height - imageHeight) * .5f);
                imageBounds.Height = (int)imageHeight;
            }

            if (imageScale != 1.0f)
            {
                // Growing keeps the right and bottom edges fixed: a width of 50 at imageScale 1.2
                // moves X left by 10 and becomes 60.
                imageBounds.X -= (int)(imageBounds.Width * (imageScale - 1.0f));
                imageBounds.Width = (int)(imageBounds.Width * imageScale);
                imageBounds.Y -= (int)(imageBounds.Height * (imageScale - 1.0f));
                imageBounds.Height = (int)(imageBounds.Height * imageScale);
            }

            if (enabled)
            {
                if (isChecked)
                {
                    // Inside this branch isChecked is true, so pass 2 is applied; fingerDown
                    // lowers the second shader value to 0.8.
                    shaderValues.SetValue(new Vector2(1.0f, fingerDown ? 0.8f : 1.0f));
                    shader.CurrentTechnique.Passes[isChecked ? 2 : ((fingerDown) ? 1 : 0)].Apply();

                    spriteBatch.Draw(image, imageBounds, foregroundColor);

                    // Pass 0 is applied again after drawing, so later sprites use it.
                    shader.CurrentTechnique.Passes[0].Apply();
                }
                else
                {
                    spriteBatch.Draw(image, imageBounds, foregroundColor);
                }
            }
            else
            {
                // Disabled images use pass 3 with the arguments (0.8, 0.5) and the disabled color.
                shader.Parameters["ShaderArgs"].SetValue(new Vector2(0.8f, .5f));
                shader.CurrentTechnique.Passes[3].Apply();

                spriteBatch.Draw(image, imageBounds, disabledForegroundColor);

                shader.CurrentTechnique.Passes[0].Apply();
            }
        }
        /// <summary>
        /// Specify if resolution dependant scaling ratio computation is based on width, height or diagonal dimension
        /// </summary>

        public static ScalingType ScalingType
        {
            set
            {
                usedScalingType = value;
            }
        }

        internal static void SetButtonStyle(Button button)
        {
        }
        #endregion
    }
}
