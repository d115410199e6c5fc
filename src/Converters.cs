using System;
using System.Globalization;
using System.Text;
using InfiniteFlight;
using InfiniteFlight.DataTypes;
using ModernHttpClient;

namespace Alvatec.InfiniteRunway
{
    static class ConversionFactors
    {
        /// <summary>
        /// Knots per metre per second: 10 m/s shows as about 19.44 kts.
        /// </summary>
        public const double MetersPerSecondToKnots = 1.943844;
        public const double MetersPerNauticalMile = 1852;
    }

    class MetersToKilometersConverter : IAlvatecValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 2500 metres gives 2.5.
            return System.Convert.ToDouble(value) / 1000;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * 1000;
        }
    }

    public class MetersPerSecondToKnotsConverter : IAlvatecValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * ConversionFactors.MetersPerSecondToKnots;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) / ConversionFactors.MetersPerSecondToKnots;
        }
    }

    class DistanceConverter : IAlvatecValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One decimal in the given culture: 12345 m gives "12.3 km" where the decimal sign is
            // a point.
            return string.Format(culture, "{0:0.0} km", System.Convert.ToDouble(value) / 1000);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Removing "km" leaves the space before it, which double.Parse with a format provider
            // accepts as trailing white space.
            return double.Parse(((string)value).Replace("km", ""), culture) * 1000;
        }
    }

    class TurbulenceToTextConverter : IAlvatecValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var turbulence = System.Convert.ToDouble(value);
            // The thresholds split 0 to 1 into thirds: 0.2 is Light, 0.5 Moderate, 0.7 Severe, and
            // zero or less is None.
            return turbulence <= 0 ? "None" : turbulence < 0.34 ? "Light" : turbulence < 0.67 ? "Moderate" : "Severe";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each name maps back to its index over three, so "Light" gives 1/3 and "Moderate" 2/3
            // (0.667). Those values fall below 0.34 and 0.67, so Convert reads them back as the
            // same names.
            return Array.IndexOf(new[] { "None", "Light", "Moderate", "Severe" }, value) / 3.0;
        }
    }

    public class TrackConverter : IAlvatecValueConverter
    {
        static StringBuilder cache = new StringBuilder();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The double modulo wraps any angle into 0 to 360. For -30 it computes (-30 + 360) %
            // 360 = 330 and shows "330°"; 725 becomes 5 and shows "005°".
            return cache.Clear().AppendFormat(culture, "{0:000}°", (System.Convert.ToDouble(value) % 360 + 360) % 360).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.Parse(((string)value).TrimEnd('°'), culture);
        }
    }

    public class DistanceNauticalConverter : IAlvatecValueConverter
    {
        static StringBuilder cache = new StringBuilder();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 3704 metres shows as "2.0 nm".
            return cache.Clear().AppendFormat(culture, "{0:0.0} nm", System.Convert.ToDouble(value) / ConversionFactors.MetersPerNauticalMile).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.Parse(((string)value).Replace("nm", ""), culture) * ConversionFactors.MetersPerNauticalMile;
        }
    }

    public class TimeConverter : IAlvatecValueConverter
    {
        static StringBuilder cache = new StringBuilder();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var time = TimeSpan.FromSeconds(System.Convert.ToDouble(value));
            // TotalHours is cast rather than Hours, so the hours run past 24, and seconds are
            // dropped: 5415 s shows "01:30" and 93600 s shows "26:00".
            return cache.Clear().AppendFormat(culture, "{0:00}:{1:00}", (int)time.TotalHours, time.Minutes).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parts = ((string)value).Split(':');
            // "01:30" gives 1 × 3600 + 30 × 60 = 5400 seconds.
            return int.Parse(parts[0], culture) * 3600.0 + int.Parse(parts[1], culture) * 60;
        }
    }

    public class CrossTrackConverter : IAlvatecValueConverter
    {
        static StringBuilder cache = new StringBuilder();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var meters = System.Convert.ToDouble(value);
            // The sign becomes a side letter: -1852 m shows "1.0 nm L", +1852 shows "1.0 nm R",
            // and zero counts as R.
            return cache.Clear().AppendFormat(culture, "{0:0.0} nm {1}", Math.Abs(meters) / ConversionFactors.MetersPerNauticalMile, meters < 0 ? "L" : "R").ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (string)value;
            // The number before the first space is read and negated when the text ends in L.
            return double.Parse(text.Substring(0, text.IndexOf(' ')), culture) * ConversionFactors.MetersPerNauticalMile * (text.EndsWith("L") ? -1 : 1);
        }
    }

    /// <summary>
    /// A colour as its hexadecimal RGB text, e.g. "#FF8000"; any other value as its own text.
    /// </summary>
    public class ColorValueConverter : IAlvatecValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Microsoft.Xna.Framework.Color)
            {
                var color = (Microsoft.Xna.Framework.Color)value;
                // Alpha is left out of the text.
                return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
            }
            // Null becomes an empty string; other values use their culture-aware text.
            return value == null ? string.Empty : System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The text after a leading '#' is read as base 16: "#FF8000" gives 0xFF8000, which the
            // shifts split into R 255, G 128, B 0.
            uint rgb = System.Convert.ToUInt32(((string)value).TrimStart('#'), 16);
            // The three-int Color constructor sets alpha to 255, so the result is always opaque.
            return new Microsoft.Xna.Framework.Color((int)(rgb >> 16 & 0xFF), (int)(rgb >> 8 & 0xFF), (int)(rgb & 0xFF));
        }
    }
}
