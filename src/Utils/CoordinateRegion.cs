/*
 * Takes a list of coordinates through a setter and offers UpdateBounds; neither keeps or changes
 * any state.
 */
namespace Alvatec.InfiniteRunway.Utils
{
    using Alvatec.InfiniteRunway;
    using System.Collections.Generic;

    public class CoordinateRegion
    {
        public List<Coordinate> Points { set{} }

        public void UpdateBounds()
        {
        }
    }
}
