/*
 * One present-weather group kept as its separate parts. The Metar parser sets each part from its
 * regex groups, and a part that did not match is empty.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Weather : WxString
    {
        private string m_proximity;
        private string m_intensity;
        private string m_descriptor;
        private string m_precipitation;
        private string m_obscuration;
        private string m_other;

        public Weather()
        {
        }

        /// <summary>
        /// The parts that are given, in the report's order: "VC FG", "- SH RA".
        /// </summary>
        public override string TextandUnit
        {
            get { return Text; }  }

        /// <summary>
        /// Built from the parts on every read. This Text is a new member, not an override, so only
        /// a Weather reference reaches it; code holding a WxBase gets the inherited Text.
        /// </summary>
        public string Text
        {
            get
            {
                string[] parts = { m_intensity, m_proximity, m_descriptor, m_precipitation, m_obscuration, m_other };
                // Empty or unset parts are dropped: intensity "-", descriptor "SH" and
                // precipitation "RA" give "- SH RA". Several precipitation codes stay together in
                // one part, as "RASN".
                return string.Join(" ", Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
            }
        }
        public string Proximity { set { m_proximity = value; } }
        public string Intensity { set { m_intensity = value; } }
        public string Descriptor { set { m_descriptor = value; } }
        public string Precipitation { set { m_precipitation = value; } }
        public string Obscuration { set { m_obscuration = value; } }
        public string Other { set { m_other = value; } }
    }
}
