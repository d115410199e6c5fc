/*
 * A grid row: the height it asks for and, once laid out, its measured start and height. The layout
 * base class reads the asked height through FixedSize, and SetActual writes back the row's place.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class RowDefinition : GridDefinitionBase
    {
        int _start;
        int _height;
        int _actualHeight;

        public RowDefinition()
        {
        }

        /// <summary>
        /// A row of height pixels, or of percentage of the grid when that is not zero.
        /// </summary>
        public RowDefinition(float height, float percentage)
        {
            // The height is truncated to whole pixels, so 80.9 becomes 80.
            Height = (int)height;
            Percentage = percentage;
        }

        public int Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int ActualHeight
        {
            get { return _actualHeight; }
            set { _actualHeight = value; }
        }

        public int Top { get { return _start; } }
        /// <summary>
        /// Start plus measured height: a row starting at 80 with height 400 ends at 480.
        /// </summary>
        public int Bottom { get { return _start + _actualHeight; } }

        internal override int FixedSize { get { return _height; } }

        internal override void SetActual(int start, int size)
        {
            Start = start;
            ActualHeight = size;
        }
    }
}
