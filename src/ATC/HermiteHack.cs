using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// Keeps only the straight-line distance between the two endpoints; the tangents are accepted
    /// but not used.
    /// </summary>
    public class HermiteHack
    {
        private float hermiteTotalDistance;
        private Vector3 start, end;

        /// <summary>
        /// The time the curve takes, one report's worth (a second).
        /// </summary>
        public float length = 1f;

        public void Init(ref Vector3 value1, ref Vector3 tangent1, ref Vector3 value2,
                         ref Vector3 tangent2)
        {
            Vector3.Distance(ref value1, ref value2, out this.hermiteTotalDistance);
            this.start = value1;
            this.end = value2;
        }

        /// <summary>
        /// The point at time t along the line, with the distance gone in W.
        /// </summary>
        public Vector4 Interpolate(float t)
        {
            float f = MathHelper.Clamp(t / this.length, 0, 1);
            return new Vector4(Vector3.Lerp(this.start, this.end, f), this.hermiteTotalDistance * f);
        }
    }
}
