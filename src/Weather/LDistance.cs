/*
 * A length held as one stored number and shown in one of five units. unitStr, cnvDelegates and the
 * Units enum share indices, so they must stay in the same order. The Metar parser sets values by
 * unit string ("FT", "M") and passes Value to Metric.MtoF and MtoMile as metres.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class LDistance : WxBase
    {
        public enum Units { Meter = 0, Kilometer = 1, Feet = 2, Mile = 3, NauticalMiles = 4 };

        private const double KmPerMeter = 0.001;
        private const double FeetPerMeter = 3.2808;
        private const double MilesPerMeter = 0.00062; // statuteMilesPerMeter
        private const double FeetPerMile = 5280.0;
        private const double MilesPerKm = 0.621;
        private const double MeterPerFeet = 0.3048;
        private const double MilesPerNautical = 1.15077945;
        private const double KmPerNautical = 1.852;

        private static string[] unitStr = { "M", "KM", "FT", "MI", "NMI" };
        private static Conversion[] cnvDelegates = { Metric.MtoM, Metric.MtoKM, Metric.MtoF, Metric.MtoMile, Metric.MtoNMile };

        public LDistance() : base(unitStr, cnvDelegates)
        {
            
        }
    }
}
