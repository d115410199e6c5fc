/*
 * A button-like control whose value changes as a finger drags up or down on it; while the finger
 * is down, a vertical slider filled to the value pops out to its right. A press records the start
 * point and value. Each move sets the value from the distance dragged and raises ValueChanged when
 * it changes. It raises FlippedUp or FlippedDown once per press when the drag asks for more than
 * the range holds. The Value setter clamps to the range and keeps Percentage in step.
 */
using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class PopInSlider : UIControl
    {
        protected bool showSlider;
        protected Color outline;
        protected Color backgroundColor;
        bool mouseDown = false;

        /// <summary>
        /// The pop-out slider is sliderWidth / 4 = 50 pixels wide and sliderSize tall, placed
        /// margin pixels to the right of the control.
        /// </summary>
        int sliderWidth = 200;
        int margin = 20;
        int sliderSize = 200;

        double value;
        double percentage;
        /// <summary>
        /// The range is 0 to 100, starting at 50.
        /// </summary>
        double maxValue = 100;
        double minValue = 0;
        double defaultValue = 50;
        double speedFactor = 1;

        bool invertControl;
        bool showSidePreview;
        bool showSideText;

        string text;


        public event EventHandler ValueChanged = delegate { };
        public event EventHandler FlippedUp = delegate { };
        public event EventHandler FlippedDown = delegate { };


        double startValue;
        float startY;
        bool flipped;

        /// <summary>
        /// Kept within MinValue and MaxValue; Percentage is where it stands between them.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // With the range 0 to 100, 120 is kept as 100 and Percentage becomes 1; an empty
                // range gives Percentage 0.
                this.value = Math.Min(Math.Max(value, minValue), maxValue);
                percentage = maxValue > minValue ? (this.value - minValue) / (maxValue - minValue) : 0;
            }
        }

        public double Percentage
        {
            get { return percentage; }
            // A percentage of 0.25 on a 20 to 60 range gives 30.
            set { Value = minValue + value * (maxValue - minValue); }
        }

        public double MaxValue
        {
            // Setting the value again clamps it into the new range.
            set { maxValue = value; Value = this.value; }
        }

        public double MinValue
        {
            set { minValue = value; Value = this.value; }
        }

        public double DefaultValue
        {
            set { defaultValue = value; }
        }

        /// <summary>
        /// The value goes across its whole range over sliderSize pixels of finger travel times
        /// the speed factor.
        /// </summary>
        public double SpeedFactor
        {
            set { speedFactor = value; }
        }

        public bool InvertControl
        {
            set { invertControl = value; }
        }

        public bool ShowSidePreview
        {
            set { showSidePreview = value; }
        }

        public bool ShowSideText
        {
            set { showSideText = value; }
        }

        public string Text
        {
            set { text = value; }
        }

        public PopInSlider()
        {
            outline = UIResources.InactiveForegroundColor;
            backgroundColor = UIResources.BackgroundColor2;
            // DefaultValue is only applied here, so setting it later leaves the value unchanged.
            Value = defaultValue;
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            base.OnFingerPressed(e);
            mouseDown = true;
            showSlider = true;
            flipped = false;
            startY = e.Position.Y;
            // Moves are measured from this point and value, not from the previous move, so the
            // value follows the finger's whole travel.
            startValue = value;
        }

        /// <summary>
        /// Up raises the value, down lowers it (the other way round when inverted); pushing on past
        /// an end flips up or down, once a press.
        /// </summary>
        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            base.OnFingerMoved(e);
            if (!mouseDown)
                return;
            e.Handled = true;
            // Screen Y grows downward, so startY minus the current Y is positive when dragging up.
            // On a 0 to 100 range with speed 1, dragging up 50 of 200 pixels adds 25.
            double change = (startY - e.Position.Y) / sliderSize * (maxValue - minValue) * speedFactor * (invertControl ? -1 : 1);
            double wanted = startValue + change;
            double old = value;
            Value = wanted;
            if (value != old)
                ValueChanged(this, EventArgs.Empty);
            // wanted is unclamped, so an overshoot is seen even though the value stops at the end;
            // only the first overshoot of a press fires, and a new press clears flipped.
            if (!flipped && (wanted > maxValue || wanted < minValue))
            {
                flipped = true;
                if (wanted > maxValue)
                    FlippedUp(this, EventArgs.Empty);
                else
                    FlippedDown(this, EventArgs.Empty);
            }
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
            base.OnFingerReleased(e);
            mouseDown = false;
            showSlider = false;
        }

        public override void Update(float p)
        {
            base.Update(p);
        }

        /// <summary>
        /// The control with its text (and its value beside it with ShowSideText, a thin gauge at
        /// its side with ShowSidePreview); while a finger is down, the slider beside it, filled to
        /// the value.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            Rectangle bounds = Bounds;
            context.DrawRectangle(bounds, backgroundColor);
            context.DrawBorder(context.SpriteBatch, bounds, 1, outline);
            context.DrawString(Font, FontSize, text, bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, UIResources.TextForegroundColor);
            // The value, rounded to a whole number, in a box three margins wide right of the
            // control.
            if (showSideText)
                context.DrawString(Font, FontSize * 0.8f, value.ToString("0"), new Rectangle(bounds.Right + 4, bounds.Y, margin * 3, bounds.Height), HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.None, false, UIResources.TextForegroundColor);
            // A gauge 4 pixels wide at the inner right edge.
            if (showSidePreview)
                Gauge(context, new Rectangle(bounds.Right - 4, bounds.Y, 4, bounds.Height));
            if (!showSlider)
                return;
            // The slider is centred vertically on the control.
            var slider = new Rectangle(bounds.Right + margin, bounds.Center.Y - sliderSize / 2, sliderWidth / 4, sliderSize);
            context.DrawRectangle(slider, backgroundColor);
            context.DrawBorder(context.SpriteBatch, slider, 1, outline);
            Gauge(context, slider);
        }

        void Gauge(RenderingContext context, Rectangle bounds)
        {
            // Fills from the bottom: a percentage of 0.25 on a 200-pixel gauge fills the lowest
            // 50.
            int filled = (int)(bounds.Height * percentage);
            context.DrawRectangle(new Rectangle(bounds.X, bounds.Bottom - filled, bounds.Width, filled), UIResources.AccentColor);
        }
    }
}
