using System;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A slider from -1 to 1 that goes back to its middle, 0, when the finger lets go of it.
    /// </summary>
    public class MiddleSnapSlider : Slider
    {
        public MiddleSnapSlider()
        {
            SetTicks(40, -1, 1);
            Value = 0;
            FingerReleased += (sender, e) =>
            {
                Value = 0;
                ValueChanged(this, EventArgs.Empty);
            };
            SliderPositionChanged += (sender, e) => ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised as the slider is moved and when it snaps back.
        /// </summary>
        public event EventHandler ValueChanged = delegate { };
    }
}
