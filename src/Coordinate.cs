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

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = 0;
        }
    }
}
