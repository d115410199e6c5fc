/*
 * A short length in inches, millimetres or centimetres; Precipitation builds on it, and the Metar
 * parser sets P0012 as 0.12 inches.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class SDistance : WxBase
    {
        public enum Units { Inches = 0, Millimeters = 1, Centimeters = 2 };

        private static string[] unitStr = { "In", "mm", "cm" };
        private static Conversion[] cnvDelegates = { Metric.InToIN, Metric.InTomm, Metric.InTocm };

        public SDistance() : base(unitStr, cnvDelegates)
        {
            
        }
        
    }
}
