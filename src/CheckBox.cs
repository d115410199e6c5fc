/*
 * Draws a toggle button. A tap inverts Checked before the Button click events fire. Render then
 * draws one of two looks: a small box with a glyph at the left and the text beside it, or, after
 * SetNewCheckboxStyle, the whole button filled with the accent colour while checked and the text
 * centred. DrawCheckbox takes bounds by reference and leaves it holding the space to the right of
 * the box, which is where RenderControl then draws the text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A button that a tap turns on or off: it draws a box at its left, with the checked glyph in
    /// it while Checked, and its text beside it. The new style lights the whole button instead.
    /// </summary>
    public class CheckBox : Button
    {
        /// <summary>
        /// The glyph drawn in the box while checked; CheckedGlyph replaces it. The unchecked glyph
        /// starts empty unless UncheckedGlyph sets one.
        /// </summary>
        string checkedGlyph = "\u2713";
        string uncheckedGlyph = string.Empty;
        /// <summary>
        /// Set only by SetNewCheckboxStyle, and nothing here sets it back to the box style.
        /// </summary>
        bool newStyle;

        public bool Checked { get; set; }

        /// <summary>
        /// The state turns over before ButtonClicked and Clicked, so their handlers see the new one.
        /// </summary>
        protected override void OnButtonClicked()
        {
            Checked = !Checked;
            base.OnButtonClicked();
        }

        public string CheckedGlyph
        {
            set 
            {
                checkedGlyph = value;
            }
        }

        public string UncheckedGlyph
        {
            set
            {
                uncheckedGlyph = value;
            }
        }

        #region Constructor
        public CheckBox()
        {
        }

        #endregion

        #region Generic Render
        public override void Render(RenderingContext context)
        {
            RenderControl(context);
        }

        private void RenderControl(RenderingContext context)
        {
            Rectangle bounds = Bounds;
            // A disabled button draws its text in the shared inactive colour instead of
            // ForegroundColor, and DrawCheckbox does the same for the box's border and glyph.
            Color foreground = Enabled ? ForegroundColor : UIResources.InactiveForegroundColor;
            if (newStyle)
            {
                context.DrawRectangle(bounds, Checked ? UIResources.AccentColor : BackgroundColor);
                context.DrawString(Font, FontSize, Text, bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
                return;
            }
            context.DrawRectangle(bounds, BackgroundColor);
            // DrawCheckbox narrows bounds to the right of the box, so it must run before the text
            // is drawn into the same bounds.
            DrawCheckbox(context, ref bounds);
            context.DrawString(Font, FontSize, Text, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }
        #endregion

        public void SetNewCheckboxStyle()
        {
            newStyle = true;
        }

        /// <summary>
        /// Draws the box at the left of bounds and leaves bounds to the right of it.
        /// </summary>
        public virtual void DrawCheckbox(RenderingContext context, ref Rectangle bounds)
        {
            // The box is 8 px shorter than the button but never above 28 px or below 0: height 50
            // gives 28, height 30 gives 22, height 6 gives 0.
            int size = Math.Max(0, Math.Min(bounds.Height - 8, 28));
            var box = new Rectangle(bounds.X + 6, bounds.Center.Y - size / 2, size, size);
            Color color = Enabled ? ForegroundColor : UIResources.InactiveForegroundColor;
            context.DrawRectangle(box, Checked ? UIResources.AccentColor : Color.Black * 0.4f);
            context.DrawBorder(context.SpriteBatch, box, 1, color);
            // The glyph's font size equals the box size, so it grows and shrinks with the button's
            // height.
            context.DrawString(Font, size, Checked ? checkedGlyph : uncheckedGlyph, box, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.None, false, color);
            // Example: bounds X 100 and width 300 with a 28 px box give a box from 106 to 134, so
            // the text gets X 142 and width 400 - 134 - 8 = 258; a button too narrow for this
            // leaves the text width 0.
            bounds = new Rectangle(box.Right + 8, bounds.Y, Math.Max(0, bounds.Right - box.Right - 8), bounds.Height);
        }
    }
}
