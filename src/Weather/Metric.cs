using System;

namespace Alvatec.InfiniteRunway.Weather
{
    /// <summary>
    /// Turns a value kept in its class's base unit into one display unit and back: the unit value
    /// is the base value times the factor plus the offset.
    /// </summary>
    [Serializable]
    public class Conversion
    {
        private readonly double factor;
        private readonly double offset;

        public Conversion(double factor, double offset = 0)
        {
            this.factor = factor;
            this.offset = offset;
        }

        /// <summary>
        /// A base value at or below this is no reading.
        /// </summary>
        public double NoData { get { return -9999; } }

        public double To(double baseValue) { return baseValue * factor + offset; }
        public double From(double unitValue) { return (unitValue - offset) / factor; }
    }

    /// <summary>
    /// The conversions of the report values, named base unit to display unit: metres, m/s,
    /// inches of mercury, inches, kelvin, degrees, percent and minutes (UTC) as the bases.
    /// </summary>
    public static class Metric
    {
        public static readonly Conversion DtoD = new Conversion(1);
        public static readonly Conversion PtoP = new Conversion(1);
        public static readonly Conversion CtoC = new Conversion(1);

        public static readonly Conversion MtoM = new Conversion(1);
        public static readonly Conversion MtoKM = new Conversion(0.001);
        public static readonly Conversion MtoF = new Conversion(1 / 0.3048);
        public static readonly Conversion MtoMile = new Conversion(1 / 1609.344);
        public static readonly Conversion MtoNMile = new Conversion(1 / 1852.0);

        public static readonly Conversion inHtoInH = new Conversion(1);
        public static readonly Conversion inHtomB = new Conversion(33.863886);
        public static readonly Conversion inHtoAtm = new Conversion(33.863886 / 1013.25);

        public static readonly Conversion InToIN = new Conversion(1);
        public static readonly Conversion InTomm = new Conversion(25.4);
        public static readonly Conversion InTocm = new Conversion(2.54);

        public static readonly Conversion MStoMS = new Conversion(1);
        public static readonly Conversion MPStoKPH = new Conversion(3.6);
        public static readonly Conversion MStoFS = new Conversion(1 / 0.3048);
        public static readonly Conversion MStoMPH = new Conversion(3600 / 1609.344);
        public static readonly Conversion MPStoKTS = new Conversion(3600 / 1852.0);

        public static readonly Conversion KtoC = new Conversion(1, -273.15);
        public static readonly Conversion KtoF = new Conversion(1.8, -459.67);

        /// <summary>
        /// UTC minutes to the machine's local minutes.
        /// </summary>
        public static readonly Conversion MToMin = new Conversion(1, TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes);
    }
}
