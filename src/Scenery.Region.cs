using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A scenery as a region of the world: the identifier the service gives it, its bounds, and the
    /// drawing of its elevations for the terrain renderer.
    /// </summary>
    public partial class Scenery
    {
        /// <summary>
        /// The region's short name, as the job board lists it.
        /// </summary>
        public string Id
        {
            get { return this.Name; }
        }

        /// <summary>
        /// The region is sold and downloaded under its definition's identifier.
        /// </summary>
        public override System.Guid ID
        {
            get { return definition.ID; }
        }

        /// <summary>
        /// A downloadable region is on this device once its package is installed.
        /// </summary>
        public override bool Downloaded
        {
            get { return !Downloadable || Directory.Exists(InstalledPath); }
        }

        /// <summary>
        /// Where a downloaded pack lies: the download manager installs packages under the
        /// documents' Content folder.
        /// </summary>
        string InstalledPath
        {
            get { return Path.Combine(FileSystem.DocumentsRoot, SceneryRoot + definition.SceneryFiles[0]); }
        }

        /// <summary>
        /// The scenery packs that come with the program, from their database.
        /// </summary>
        public static List<Scenery> LoadDatabase()
        {
            using (var stream = File.OpenRead(IO.DiskFileSystem.PackOrContentPath + SceneryRoot + "Sceneries.pbf"))
            {
                return ProtoBuf.Serializer.Deserialize<List<SceneryDefinition>>(stream).Select(d => new Scenery { Definition = d }).ToList();
            }
        }

        public RectangleD Bounds
        {
            get { return definition.Bounds; }
        }

        public string Description
        {
            get { return definition.Description; }
        }

        GraphicsDevice GraphicsDevice
        {
            get { return InfiniteRunwayGame.Instance.GraphicsDevice; }
        }

        /// <summary>
        /// Without extended bounds, every elevation feature is drawn and the extremes start again.
        /// </summary>
        private void BoundsSetup()
        {
            this.MinElevation = 0;
            this.MaxElevation = 0;
        }

        /// <summary>
        /// Draws a rectangle with the effect applied by the caller.
        /// </summary>
        private void DrawQuad(float x, float y, float width, float height)
        {
            var vertices = new[]
            {
                new VertexPositionTexture(new Vector3(x, y, 0), new Vector2(0, 0)),
                new VertexPositionTexture(new Vector3(x + width, y, 0), new Vector2(1, 0)),
                new VertexPositionTexture(new Vector3(x, y + height, 0), new Vector2(0, 1)),
                new VertexPositionTexture(new Vector3(x + width, y + height, 0), new Vector2(1, 1)),
            };
            GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, 2);
        }

        /// <summary>
        /// The places of the airports: on the map in degrees (X longitude, Y latitude) and in the
        /// world in meters (X east, Y north of the origin). They outlive a flight.
        /// </summary>
        public static class Airports
        {
            public static class AirportPoints
            {
                public static readonly List<Vector2D> Points = new List<Vector2D>();
                public static readonly List<Vector2D> WorldMapPoints = new List<Vector2D>();
            }
        }
    }
}
