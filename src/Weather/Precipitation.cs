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
            SetLookup(Trace, "Trace");
        }

        public override string Text
        {
            get { return base.Text; }
        }

        /// <summary>
        /// A trace is shown as the word alone, without the unit.
        /// </summary>
        public override string TextandUnit
        {
            get { return m_value == Trace ? m_lookup[Trace] : base.TextandUnit; }
        }
    }
}
