using System;

namespace Alvatec.InfiniteRunway.Weather
{
    /// <summary>
    /// Groups direction, variable-direction range, sustained speed and gust. All of them stay null
    /// until set through the setters.
    /// </summary>
    [Serializable]
    public class Wind
    {
        private WindDir m_direction;
        private WindDir m_varDirBeg;
        private WindDir m_varDirEnd;

        private WindSpeed m_speed; // this is the Sustained or Constant wind
        private WindSpeed m_gust;

        public Wind()
        {
            
        }

        public WindDir Direction { set { m_direction = value; }}
        public WindDir VarDirBeg { set { m_varDirBeg = value; }}
        public WindDir VarDirEnd { set { m_varDirEnd = value; }}
        public WindSpeed Speed { set { m_speed = value; } }
        public WindSpeed Gust { set { m_gust = value; } }
    }
}
