using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Weather : WxString
    {
        private string m_proximity;
        private string m_intensity;
        private string m_descriptor;
        private string m_preciptiation;
        private string m_obscruation;
        private string m_other;

        public Weather()
        {
        }

        public override string TextandUnit
        {
            get;  }

        /// <summary>
        /// Hides the inherited virtual Text, so code holding a WxString or WxBase reference still
        /// reaches the base property.
        /// </summary>
        public string Text { get; }
        public string Proximity { set { } }
        public string Intensity { set { } }
        public string Descriptor { set { } }
        public string Precipitation { set { } }
        public string Obscuration { set { } }
        public string Other { set { } }
    }
}
