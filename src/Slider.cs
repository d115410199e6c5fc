using System;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;

namespace Alvatec.Framework
{
    public class SliderPositionChangedEventArgs : EventArgs
    {
        public SliderPositionChangedEventArgs(Slider source, int position)
        {
            Source = source;
            Position = position;
        }

        public Slider Source { get; private set; }

        /// <summary>
        /// The tick the thumb stands on, 0 at the Minimum end.
        /// </summary>
        public int Position { get; private set; }
    }

    /// <summary>
    /// A horizontal track with a thumb to drag. The track is cut into ticks: position 0 is
    /// Minimum, the last tick Maximum, and the value moves in equal steps between them. A finger
    /// on the track puts the thumb under it and raises SliderPositionChanged when the tick
    /// changes.
    /// </summary>
    public class Slider : Alvatec.InfiniteRunway.UIControl
    {
        int tickCount = 100;
        double minimum;
        double maximum = 1;
        int position;

        public event EventHandler<SliderPositionChangedEventArgs> SliderPositionChanged = delegate { };

        public Slider()
        {
            ThumbColor = Color.White;
            MinimumTrackColor = UIResources.AccentColor;
            MaximumTrackColor = UIResources.InactiveForegroundColor;
            ThumbRadius = 10;
            DrawTicks = true;
        }

        public int Position { get { return position; } }

        public Color ThumbColor { get; set; }
        public int ThumbRadius { get; set; }
        public Color MinimumTrackColor { get; set; }
        public Color MaximumTrackColor { get; set; }
        public bool DrawTicks { get; set; }

        /// <summary>
        /// The value at the thumb; a value set is clamped to the range and put on the nearest
        /// tick.
        /// </summary>
        public double Value
        {
            get { return minimum + position * (maximum - minimum) / tickCount; }
            set { SetPosition(PositionOf(value)); }
        }

        int PositionOf(double value)
        {
            if (maximum == minimum)
                return 0;
            return (int)Math.Round((Math.Min(Math.Max(value, minimum), maximum) - minimum) / (maximum - minimum) * tickCount);
        }

        /// <summary>
        /// count steps from min to max; the value stays where it was as far as the new range
        /// allows.
        /// </summary>
        public void SetTicks(int count, int min, int max)
        {
            double value = Value;
            tickCount = Math.Max(1, count);
            minimum = min;
            maximum = max;
            position = PositionOf(value);
        }

        public void SetPosition(int position)
        {
            this.position = Math.Min(Math.Max(position, 0), tickCount);
        }

        Rectangle Track
        {
            get
            {
                Rectangle bounds = Bounds;
                return new Rectangle(bounds.X + ThumbRadius, bounds.Center.Y - 2, Math.Max(0, bounds.Width - 2 * ThumbRadius), 4);
            }
        }

        int ThumbX
        {
            get { return Track.X + Track.Width * position / tickCount; }
        }

        void MoveThumbTo(float x)
        {
            if (!Enabled)
                return;
            Rectangle track = Track;
            int newPosition = track.Width > 0 ? (int)Math.Round((x - track.X) / track.Width * tickCount) : 0;
            newPosition = Math.Min(Math.Max(newPosition, 0), tickCount);
            if (newPosition == position)
                return;
            position = newPosition;
            SliderPositionChanged(this, new SliderPositionChangedEventArgs(this, position));
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
            base.OnFingerPressed(e);
            MoveThumbTo(e.Position.X);
        }

        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
            base.OnFingerMoved(e);
            e.Handled = true;
            MoveThumbTo(e.Position.X);
        }

        public override void Render(RenderingContext context)
        {
            Rectangle track = Track;
            int thumbX = ThumbX;
            float shade = Enabled ? 1f : 0.5f;
            context.DrawRectangle(new Rectangle(track.X, track.Y, thumbX - track.X, track.Height), MinimumTrackColor * shade);
            context.DrawRectangle(new Rectangle(thumbX, track.Y, track.Right - thumbX, track.Height), MaximumTrackColor * shade);
            if (DrawTicks && tickCount * 4 <= track.Width)
            {
                for (int tick = 0; tick <= tickCount; tick++)
                    context.DrawRectangle(new Rectangle(track.X + track.Width * tick / tickCount, track.Bottom + 2, 1, 4), MaximumTrackColor * shade);
            }
            int size = Math.Min(2 * ThumbRadius, Bounds.Height);
            context.DrawRectangle(new Rectangle(thumbX - size / 2, Bounds.Center.Y - size / 2, size, size), ThumbColor * shade);
        }
    }
}
