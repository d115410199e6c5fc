namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A place on the earth: latitude and longitude in degrees (north and east positive) and
    /// altitude in meters.
    /// </summary>
    public struct Coordinate
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;

        /// <summary>
        /// The WGS-84 ellipsoid's semi-axes, in meters.
        /// </summary>
        public const double WGS84_equator_radius = 6378137.0;
        public const double WGS84_polar_radius = 6356752.314245;

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = 0;
        }

        /// <summary>
        /// The latitude and longitude written out with four decimals.
        /// </summary>
        public string HigherPrecisionLatitude
        {
            get { return Latitude.ToString("F4", System.Globalization.CultureInfo.InvariantCulture); }
        }

        public string HigherPrecisionLongitude
        {
            get { return Longitude.ToString("F4", System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The bearing (degrees from true north) on which the way to the other place starts.
        /// </summary>
        public double Bearing(Coordinate to)
        {
            double latitude1 = Latitude * System.Math.PI / 180, latitude2 = to.Latitude * System.Math.PI / 180, longitudeDifference = (to.Longitude - Longitude) * System.Math.PI / 180;
            double y = System.Math.Sin(longitudeDifference) * System.Math.Cos(latitude2);
            double x = System.Math.Cos(latitude1) * System.Math.Sin(latitude2) - System.Math.Sin(latitude1) * System.Math.Cos(latitude2) * System.Math.Cos(longitudeDifference);
            return (System.Math.Atan2(y, x) * 180 / System.Math.PI + 360) % 360;
        }
    }
}
