/*
 * Takes a list of 2D points through a setter that stores nothing.
 */
namespace Alvatec.InfiniteRunway.Utils
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    public class Region
    {
        public List<Vector2> Points { set{} }
    }
}
