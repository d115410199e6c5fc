/*
 * A runway visual range. From R24L/1200V1800FT/U the Metar parser sets Id 24 and Approach L, gives
 * Length and MinLength 1200 ft and MaxLength 1800 ft, and sets Tendency to U.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Runway
    {
        public enum How { LessThan = 0, Exact = 1, GreaterThan = 2 }
        private How m_how;

        public string Id { get; set; }
        public string Approach { get; set; }
        public string Tendency { get; set; }
        public string MinTendency { get; set; }
        public string MaxTendency { get; set; }

        public LDistance Length;
        public LDistance MinLength;
        public LDistance MaxLength;

        public Runway()
        {
            
        }

        public How HowTo { get { return m_how; } set { m_how = value; } }
    }
}
