/*
 * A temperature shown in F or C. The Metar parser sets M05 as −5 C, and it subtracts 273.15 from
 * Value to get Celsius.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Temperature : WxBase
    {
        public enum Units { Farhrenheit = 0, Celcius = 1 };

        private static string[] unitStr = { "F", "C" };
        private static Conversion[] cnvDelegates = { Metric.KtoF, Metric.KtoC };

        public Temperature() : base(unitStr, cnvDelegates)
        {
        }
    }
}
