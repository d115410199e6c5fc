using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shows how far the aircraft sits from the glide path.
    /// </summary>
    public class GlideSlopeIndicator : UIControl
    {
        /// <summary>
        /// Deviation shown at full scale is 5 degrees, held in radians; overLimit marks readings
        /// past it.
        /// </summary>
        float maxAngle = (float)MathHelper.ToRadians(5);

        bool overLimit;

        float currentAngle;

        private GlidePathInfo glidePath;

        public GlideSlopeIndicator()
        {
        }

        public override void Update(float p)
        {
        }

        public override void Render(RenderingContext context)
        {
        }
    }
}
