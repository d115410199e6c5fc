/*
 * Declares a shape control base with stroke, thickness and fill properties, and a rectangle shape
 * that derives from it and overrides Render.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public abstract class Shape : UIControl
    {
        Color _stroke;
        int _strokeThickness;
        Color _fill;

        public Color Stroke
        {
            set { }
        }

        public int StrokeThickness
        {
            set { }
        }

        public Color Fill
        {
            set { }
        }

        public Shape()
        {
        }
    }

    public class RectangleShape : Shape
    {
        public RectangleShape()
        {
        }

        public override void Render(RenderingContext context)
        {
        }
    }
}
