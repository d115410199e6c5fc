/*
 * Reported wind: a direction, the two ends of a varying direction, a sustained speed and a gust,
 * each null until set. From "27015G25KT 240V300" the Metar parser sets 270°, 15 knots, gust 25
 * knots and the range 240 to 300.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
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

        public WindDir Direction { get { return m_direction; } set { m_direction = value; }}
        public WindDir VarDirBeg { get { return m_varDirBeg; } set { m_varDirBeg = value; }}
        public WindDir VarDirEnd { get { return m_varDirEnd; } set { m_varDirEnd = value; }}
        public WindSpeed Speed { get { return m_speed; } set { m_speed = value; } }
        public WindSpeed Gust { get { return m_gust; } set { m_gust = value; } }
    }
}
