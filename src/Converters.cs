using System.Text;
using InfiniteFlight;
using InfiniteFlight.Common;
using InfiniteFlight.DataTypes;
using ModernHttpClient;

namespace Alvatec.InfiniteRunway
{
    class MetersToKilometersConverter : IAlvatecValueConverter
    {
    }

    public class MetersPerSecondToKnotsConverter : IAlvatecValueConverter
    {
    }

    class DistanceConverter : IAlvatecValueConverter
    {
    }

    class TurbulenceToTextConverter : IAlvatecValueConverter
    {
    }

    public class TrackConverter : IAlvatecValueConverter
    {
        /// <summary>
        /// One builder is shared by every instance of this converter, so two conversions running at
        /// once would write into the same buffer.
        /// </summary>
        static StringBuilder cache = new StringBuilder();
    }

    public class DistanceNauticalConverter : IAlvatecValueConverter
    {
        /// <summary>
        /// Static and shared across instances, like the cache in TrackConverter.
        /// </summary>
        static StringBuilder cache = new StringBuilder();
    }

    public class TimeConverter : IAlvatecValueConverter
    {
        /// <summary>
        /// Static and shared across instances, like the cache in TrackConverter.
        /// </summary>
        static StringBuilder cache = new StringBuilder();
    }

    public class CrossTrackConverter : IAlvatecValueConverter
    {
        /// <summary>
        /// Static and shared across instances, like the cache in TrackConverter.
        /// </summary>
        static StringBuilder cache = new StringBuilder();
    }
}
