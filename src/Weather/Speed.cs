/*
 * A speed in one of five units, matched by unit string when set; the Metar parser turns the wind
 * group's KT, MPS or KMH into "KNOTS", "m/s" or "km/h".
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Speed : WxBase
    {
        public enum Units { MetersPerSecond = 0, KmPerHour = 1, FeetPerSecond = 2, MilesPerHour = 3, Knots = 4 };

        private static string[] unitStr = { "m/s", "km/h", "ft/s", "MPH", "KNOTS" };
        private static Conversion[] cnvDelegates = { Metric.MStoMS, Metric.MPStoKPH, Metric.MStoFS, Metric.MStoMPH, Metric.MPStoKTS };

        public Speed() : base(unitStr, cnvDelegates)
        {
            
        }
    }
}
