/*
 * An angle in degrees, its only unit: the format "#°" puts the converted number before a degree
 * sign, and Degrees writes straight into Value.
 */
using System;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class Angle : WxBase
    {
        public enum Units { Degrees = 0 };

        private static string[] unitStr = { "°" };
        private static string[] fmtArray = { "#°" };
        private static Conversion[] cnvDelegates = { Metric.DtoD };

        public double Degrees { set { Value = value; } }

        public Angle() : base(unitStr, cnvDelegates)
        {
            FormatArray = fmtArray;
        }
    }
}
