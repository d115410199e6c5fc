using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Stand-in for the terrain renderer: the program draws the ground as the plain box of Earth,
    /// so no terrain renderer runs and Instance stays null. Scenery's elevation shader and render
    /// target are made for it only.
    /// </summary>
    public class Terrain
    {
        public static Terrain Instance { get; set; }

        /// <summary>
        /// The side of a terrain tile in texels.
        /// </summary>
        public int TileSize { get; set; }

        public TerrainProducer Producer { get; set; }
    }

    /// <summary>
    /// Makes the terrain tiles; TileBounds is the tile being made.
    /// </summary>
    public class TerrainProducer
    {
        public RectangleD TileBounds { get; set; }
    }

    /// <summary>
    /// The device and the view and projection the renderer draws with.
    /// </summary>
    public class GraphicsContext
    {
        public static GraphicsContext Current { get; set; }

        public GraphicsDevice GraphicsDevice { get; set; }

        public GraphicsTransform Transform { get; } = new GraphicsTransform();
    }

    public class GraphicsTransform
    {
        public Matrix Projection { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
    }
}
