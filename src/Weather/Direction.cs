/*
 * A compass direction in degrees, shown through the "#°" format; WindDir builds on it for reported
 * wind.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Direction : WxBase
    {
        public enum Units { Degrees = 0 };

        private static string[] unitStr = { "°" };
        private static string[] fmtArray = { "#°" };

        private static string[] dir4P = { "N", "E", "S", "W" };
        private static string[] dir8P = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        private static string[] dir16P = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
        private static Conversion[] cnvDelegates = { Metric.DtoD };

        /// <summary>
        /// Writes the number as given into Value, which also marks the direction populated.
        /// </summary>
        public double Degrees { set { Value = value; } }

        public override string Text { get { return base.Text; } }

        public Direction() : base(unitStr, cnvDelegates)
        {
            FormatArray = fmtArray;
        }
    }
}
