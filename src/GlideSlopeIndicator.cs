using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;
using System;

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
        float maxAngle = MathHelper.ToRadians(5);

        bool overLimit;

        float currentAngle;

        private GlidePathInfo glidePath;

        public GlideSlopeIndicator()
        {
        }

        /// <summary>
        /// The path is the 3 degree one down to the runway the flight started on, where the
        /// aircraft stood (or over which it was placed) when the indicator first saw it.
        /// </summary>
        public override void Update(float p)
        {
            base.Update(p);
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (aircraft == null)
                return;
            var state = aircraft.State;
            if (glidePath == null)
                glidePath = new GlidePathInfo(new Vector3(state.Position.X, aircraft.GroundElevation + aircraft.Configuration.ResetAltitudeOffset, state.Position.Z), MathHelper.ToRadians(3));
            float angle = glidePath.GetDeviation(state.Position);
            overLimit = Math.Abs(angle) > maxAngle;
            currentAngle = MathHelper.Clamp(angle, -maxAngle, maxAngle);
        }

        /// <summary>
        /// In the air, a scale of five marks (the middle one the path) and a diamond that stands
        /// below the middle when the aircraft is above the path; past full scale it turns red.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (glidePath == null || aircraft == null || aircraft.State.IsOnGround)
                return;
            Rectangle bounds = Bounds;
            int half = bounds.Height / 2 - bounds.Width / 2;
            for (int mark = -2; mark <= 2; mark++)
            {
                int y = bounds.Center.Y + mark * half / 2;
                context.DrawRectangle(new Rectangle(bounds.Center.X - (mark == 0 ? bounds.Width / 2 : 4), y - 1, mark == 0 ? bounds.Width : 8, 2), UIResources.TextForegroundColor);
            }
            int center = bounds.Center.Y + (int)(currentAngle / maxAngle * half);
            int size = bounds.Width / 3;
            context.DrawRectangle(new Rectangle(bounds.Center.X - size / 2, center - size / 2, size, size), overLimit ? Color.Red : Color.Magenta);
        }
    }
}
