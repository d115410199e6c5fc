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
    }
}
