/*
 * A bar showing the fuel left across all the aircraft's tanks as a share of their total capacity,
 * with the percentage written on it. Nothing is drawn without a core or an aircraft.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class FuelIndicator : UIControl
    {
        public FuelIndicator()
            : base()
        {
        }

        /// <summary>
        /// The fuel left in all the tanks as a bar filled to its share of their capacity, red
        /// under a tenth, with the percentage on it.
        /// </summary>
        public override void Render(RenderingContext context)
        {        
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (aircraft == null)
                return;
            double remaining = 0, capacity = 0;
            foreach (var tank in aircraft.Systems.FuelTanks)
            {
                remaining += tank.Remaining;
                capacity += tank.Capacity;
            }
            // No capacity gives an empty bar instead of a division by zero.
            float level = capacity > 0 ? (float)(remaining / capacity) : 0;
            Rectangle bounds = Bounds;
            context.DrawRectangle(bounds, UIResources.BackgroundColor2);
            // For example, 30 left of 200 fills 15 % of the width in the accent colour; under 10 %
            // the fill turns red.
            context.DrawRectangle(new Rectangle(bounds.X, bounds.Y, (int)(bounds.Width * level), bounds.Height), level < 0.1f ? Color.Red : UIResources.AccentColor);
            context.DrawBorder(context.SpriteBatch, bounds, 1, UIResources.InactiveForegroundColor);
            context.DrawString(Font, FontSize, string.Format("{0} {1:0} %", Strings.Fuel, level * 100), bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, UIResources.TextForegroundColor);
        }
    }
}
