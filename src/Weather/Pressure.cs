/*
 * Pressure in inches of mercury, millibars or atmospheres, indexed like the Units enum. The Metar
 * parser sets A3004 as 30.04 inHg and Q1013 as 1013 mBar.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Pressure : WxBase
    {
        public enum Units { InchesHg = 0, MilliBar = 1, Atmosphere = 2 };

        private const double mBPerInHg = 33.863886;
        private const double atmPerInHg = 0.033421;
        private const double mBPerAtm = 1013.25;

        private static string[] unitStr = { "inHg", "mBar", "atm" };
        private static Conversion[] cnvDelegates = { Metric.inHtoInH, Metric.inHtomB, Metric.inHtoAtm };

        public Pressure() : base(unitStr, cnvDelegates)
        {
            
        }
    }
}
