using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A place an aircraft stands at, such as a parking spot of an airport: its position in the
    /// world and its heading in degrees from north.
    /// </summary>
    public class StartLocation
    {
        public Vector3 Position { get; set; }
        public float Heading { get; set; }
    }
}
