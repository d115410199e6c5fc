/*
 * A visibility distance whose Text puts "<" or ">" before the format when the reading is a bound;
 * a new one is Exact and has no sign.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Visibility : LDistance
    {
        public enum How { LessThan = 0, Exact = 1, GreaterThan = 2 }
        private How m_how;

        public Visibility()
        {
            m_how = How.Exact;
        
        }

        public How HowTo { set { m_how = value; }}

        public override string Text
        {
            get { return (m_how == How.LessThan ? "<" : m_how == How.GreaterThan ? ">" : "") + base.Text; }
        }
    }
}
