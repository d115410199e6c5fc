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

        public void Init(ref Vector3 value1, ref Vector3 tangent1, ref Vector3 value2,
                         ref Vector3 tangent2)
        {
            Vector3.Distance(ref value1, ref value2, out this.hermiteTotalDistance);
        }
    }
}
