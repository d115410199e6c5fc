using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Precipitation : SDistance
    {
        /// <summary>
        /// Negative, so it cannot collide with any measured depth.
        /// </summary>
        public const double Trace = -1;
        public Precipitation()
        {
        }

        public override string Text
        {
            get { return base.Text; }
        }

        public override string TextandUnit
        {
            get;
        }
    }
}
