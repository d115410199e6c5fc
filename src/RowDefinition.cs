using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// One grid row; Start, Height and ActualHeight are integer pixel sizes.
    /// </summary>
    public class RowDefinition : GridDefinitionBase
    {
        int _start;
        int _height;
        int _actualHeight;

        public int Start
        {
            set { }
        }

        public int Height
        {
            set { }
        }

        public int ActualHeight
        {
            set { }
        }
    }
}
