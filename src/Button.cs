using System;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A control to tap: it shows its text over its background, looks pressed while a finger is on
    /// it and greyed while disabled, and raises ButtonClicked and Clicked on a tap when enabled.
    /// </summary>
    public class Button : UIControl
    {
        private string text;
        private bool pressed;
        private int padding;

        public event EventHandler ButtonClicked = delegate { };

        public Button()
        {
            this.BackgroundColor = UIResources.BackgroundColor2;
            this.ForegroundColor = UIResources.TextForegroundColor;
        }

        /// <summary>
        /// An accent button stands out in the accent colour.
        /// </summary>
        public Button(string text, bool accent)
            : this()
        {
            this.Text = text;
            if (accent)
                this.BackgroundColor = UIResources.AccentColor;
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public bool IsEnabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }

        /// <summary>
        /// Space kept free between the text and the left and right edges.
        /// </summary>
        public void SetPadding(int padding)
        {
            this.padding = padding;
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            base.OnFingerPressed(e);
            this.pressed = true;
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            base.OnFingerReleased(e);
            this.pressed = false;
        }

        internal override void OnTap(TouchActionEventArgs e)
        {
            base.OnTap(e);
            if (this.Enabled)
                this.OnButtonClicked();
        }

        protected virtual void OnButtonClicked()
        {
            this.ButtonClicked(this, EventArgs.Empty);
            this.OnClicked();
        }

        protected virtual void RenderBackground(RenderingContext context, ref Rectangle localBounds, ref Color background)
        {
            context.DrawRectangle(localBounds, background);
        }

        public override void Render(RenderingContext context)
        {
            Rectangle bounds = this.Bounds;
            Color background = this.pressed && this.Enabled ? Color.Lerp(this.BackgroundColor, Color.Black, 0.35f) : this.BackgroundColor;
            this.RenderBackground(context, ref bounds, ref background);
            Color foreground = this.Enabled ? this.ForegroundColor : UIResources.InactiveForegroundColor;
            bounds.Inflate(-this.padding, 0);
            context.DrawString(this.Font, this.FontSize, this.text, bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }
    }
}
