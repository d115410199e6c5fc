using System;
using Microsoft.Xna.Framework;

using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// An arrow along which the wind blows, as the pilot sees it: straight down is a headwind.
    /// </summary>
    public class WindIndicator : UIControl
    {
        /// <summary>
        /// Where the wind comes from, in degrees clockwise from the aircraft's nose.
        /// </summary>
        public float Direction { get; set; }

        public override void Render(RenderingContext context)
        {
            Rectangle bounds = Bounds;
            Vector2 center = bounds.Center.ToVector2();
            float radius = Math.Min(bounds.Width, bounds.Height) / 2f - 2;
            float angle = MathHelper.ToRadians(Direction);
            var from = new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
            Vector2 head = center - from * radius;
            context.DrawLine(center + from * radius, head, UIResources.TextForegroundColor);
            var side = new Vector2(-from.Y, from.X) * radius * 0.4f;
            context.DrawLine(head, head + from * radius * 0.5f + side, UIResources.TextForegroundColor);
            context.DrawLine(head, head + from * radius * 0.5f - side, UIResources.TextForegroundColor);
        }
    }
}
