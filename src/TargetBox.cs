/*
 * Axis-aligned box from a size and a centre: the constructor sets Min and Max to centre ∓ half
 * size, e.g. (30, 20, 40) at (25, 0, 40) spans (10, -10, 20) to (40, 10, 60).
 */
namespace Alvatec.InfiniteRunway
{
    using Microsoft.Xna.Framework;

    public class TargetBox
    {
        public Vector3 Dimensions { get; set; }
        public Vector3 LocalPosition { get; set; }
        public Vector3 Min { get; set; }
        public Vector3 Max { get; set; }

        public TargetBox(Vector3 dimensions, Vector3 localPosition)
        {
            Dimensions = dimensions;
            LocalPosition = localPosition;
            Min = localPosition - dimensions / 2;
            Max = localPosition + dimensions / 2;
        }
    }
}
