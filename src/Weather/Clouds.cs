/*
 * One cloud layer. The cover code is the WxString text, followed by an optional LDistance height
 * with a qualifier shown before it, and an optional convective cloud code.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Clouds : WxString
    {
        public enum How { LessThan = 0, Exact = 1, GreaterThan = 2 };

        public LDistance Height;

        /// <summary>
        /// Holds LessThan, the enum's value 0, until HowTo is set, so a height would show with
        /// "&lt;"; the Metar parser sets Exact.
        /// </summary>
        private How m_how;
        private string m_cumulus;

        public Clouds()
        {
        }

        public string Cumulus { set { m_cumulus = value; } }
        public How HowTo { set { m_how = value; } }

        /// <summary>
        /// The cover, then its height and any convective cloud: "OVC 200 FT CB".
        /// </summary>
        public override string TextandUnit
        {
            get
            {
                string how = m_how == How.LessThan ? "<" : m_how == How.GreaterThan ? ">" : "";
                string text = base.TextandUnit;
                if (Height != null) text += " " + how + Height.TextandUnit;
                return m_cumulus == null ? text : text + " " + m_cumulus;
            }
        }
    }
}
