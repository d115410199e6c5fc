/*
 * Converts a value to a target type and back, with a parameter and a culture.
 */
using System;
using System.Globalization;

namespace Alvatec.InfiniteRunway
{
    public interface IAlvatecValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
