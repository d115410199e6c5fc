using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class PopInSlider : UIControl
    {
        /// <summary>
        /// Bookkeeping for the slider that pops in while a finger is down on the control.
        /// </summary>
        protected bool showSlider;
        protected Color outline;
        protected Color backgroundColor;
        bool mouseDown = false;

        /// <summary>
        /// Widths and margin are in pixels; sliderWidth and sliderSize both start at 200.
        /// </summary>
        int sliderWidth = 200;
        int margin = 20;
        int sliderSize = 200;

        double value;
        double percentage;
        /// <summary>
        /// The default range is 0 to 100 with the default value 50 at its middle, and a speed
        /// factor of 1.
        /// </summary>
        double maxValue = 100;
        double minValue = 0;
        double defaultValue = 50;
        double speedFactor = 1;

        bool invertControl;
        bool showSidePreview;
        bool showSideText;

        string text;


        /// <summary>
        /// ValueChanged, FlippedUp and FlippedDown start with an empty delegate, so raising them
        /// needs no null check.
        /// </summary>
        public event EventHandler ValueChanged = delegate { };
        public event EventHandler FlippedUp = delegate { };
        public event EventHandler FlippedDown = delegate { };


        public double Value
        {
            set { }
        }

        public double Percentage
        {
            set { }
        }

        public double MaxValue
        {
            set { }
        }

        public double MinValue
        {
            set { }
        }

        public double DefaultValue
        {
            set { }
        }

        public double SpeedFactor
        {
            set { }
        }

        public bool InvertControl
        {
            set { }
        }

        public bool ShowSidePreview
        {
            set { }
        }

        public bool ShowSideText
        {
            set { }
        }

        public string Text
        {
            set { }
        }

        public PopInSlider()
        {
        }

        internal override void OnFingerPressed(TouchActionEventArgs e)
        {
        }

        internal override void OnFingerMoved(TouchActionEventArgs e)
        {
        }

        internal override void OnFingerReleased(TouchActionEventArgs e)
        {
        }

        public override void Update(float p)
        {
        }

        public override void Render(RenderingContext context)
        {
        }
    }
}
