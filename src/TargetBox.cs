namespace Alvatec.InfiniteRunway
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Axis-aligned box placed relative to an aircraft.
    /// </summary>
    public class TargetBox
    {
        public Vector3 Dimensions { set{} }
        public Vector3 LocalPosition { set{} }
        /// <summary>
        /// Min and Max are the box corners, derived from position and dimensions.
        /// </summary>
        public Vector3 Min { set{} }
        public Vector3 Max { set{} }

        public TargetBox(Vector3 dimensions, Vector3 localPosition)
        {
        }
    }
}
