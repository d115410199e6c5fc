/*
 * A scenery product whose definition supplies the name, files and bounds. Initialize mounts the
 * scenery files, prepares terrain rendering when a terrain renderer exists, and loads the
 * one-degree tiles into per-layer spatial trees of airports, navaids and elevation rasters.
 * Queries go through GetFeatures and GetElevation, while Flatten draws the elevation rasters,
 * encoded as colors, onto the terrain producer's current tile. Definition must be set before any
 * other member is used, and Initialize must run before queries or Flatten. Setting ExtendedBounds
 * narrows the rasters that Flatten draws.
 */
#region Namespace

using Alvatec.Framework;
using Alvatec.InfiniteRunway.IO;
using Alvatec.InfiniteRunway.SceneryFeatures;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using Terrain = Alvatec.InfiniteRunway.Terrain;

#endregion Namespace >

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Represents a scenery.
    /// </summary>

    public partial class Scenery : ProductInformation
    {
        #region Constants

        /// <summary>
        /// When InstalledPath is not a directory, Initialize falls back to the pack or content path
        /// plus this root and the first scenery file name.
        /// </summary>
        public const string SceneryRoot = "Content/Scenery/1.0/";
        #endregion Constants

        #region Fields

        private SceneryDefinition definition;

        /// <summary>
        /// Tiles span one degree, as their names give whole degrees.
        /// </summary>
        private int tileSize = 1;
        /// <summary>
        /// One tree per layer name: LoadTiles always creates "airport" and "navaid", and creates
        /// "elevations" only once a tile file is found.
        /// </summary>
        private Dictionary<string, RTree<SceneryFeature>> features = new Dictionary<string, RTree<SceneryFeature>>();

        // Import/export buffers

        private short[] featuresIndices;
        private short[] rectangleIndices;

        private static DepthStencilState depthStencilStateFillMaskEvenOdd;
        private static DepthStencilState depthStencilStateFill;
        private static BlendState blendStateNone;

        /// <summary>
        /// Null means there are no extended bounds, and Flatten then draws every elevation raster;
        /// otherwise it holds the features that UpdateExtendedBounds picked.
        /// </summary>
        List<SceneryFeature> cachedFeatures;

        /// <summary>
        /// Loaded only when a terrain renderer exists; Flatten relies on it.
        /// </summary>
        private Effect terrainLayerEffect;
        private RenderTarget2D terrainTileRenderTarget;

        /// <summary>
        /// Every elevation raster of the tiles read, in load order.
        /// </summary>
        List<SceneryFeature> elevationsFeatures;

        #endregion Fields

        #region Properties

        /// <summary>
        /// All the getters below read the definition, so it must be assigned before any of them is
        /// used.
        /// </summary>
        public SceneryDefinition Definition { set { this.definition = value; } }

        public override string Name
        {
            get
            {
                return definition.Name;
            }
        }

        /// <summary>
        /// Setting the bounds stores them in the definition and rebuilds cachedFeatures at once.
        /// </summary>
        public RectangleD ExtendedBounds
        {
            set
            {
                this.definition.ExtendedBounds = value;
                this.UpdateExtendedBounds();
            }
        }

        public string[] SceneryFiles
        {
            get
            {
                return this.definition.SceneryFiles;
            }
        }

        public override bool IsAvailableInTrial
        {
            get
            {
                return this.definition.AvailableInTrial;
            }
        }

        public override string RemotePath
        {
            get
            {
                // Built from the remote root and the first scenery file only.
                return Constants.Scenery.RemotePath + this.definition.SceneryFiles[0];
            }
        }

        public string FullName
        {
            get
            {
                return this.definition.FullName;
            }
        }

        public override bool IsFree
        {
            get
            {
                return this.definition.FreeIAP;
            }
        }

        public string DefaultTexture
        {
            get
            {
                return definition.DefaultTexture;
            }
        }

        public override bool Downloadable
        {
            get
            {
                return definition.Downloadable;
            }
        }

        public string DefaultAirport
        {
            get
            {
                return definition.DefaultAirport;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// An empty rectangle drops the cache and reruns BoundsSetup. Any other rectangle starts
        /// from every elevation raster and then adds, layer by layer, the features each tree finds
        /// inside the rectangle.
        /// </summary>
        private void UpdateExtendedBounds()
        {
            var extendedBounds = definition.ExtendedBounds;
            if (extendedBounds == RectangleD.Empty)
            {
                cachedFeatures = null;
                this.BoundsSetup();
            }
            else
            {
                // Before any tile has been loaded the list is null, and the cache then starts
                // empty.
                if (elevationsFeatures != null)
                {
                    cachedFeatures = new List<SceneryFeature>(elevationsFeatures);
                }
                else
                {
                    cachedFeatures = new List<SceneryFeature>();
                }

                var results = new List<SceneryFeature>();
                foreach(var layer in this.features)
                {
                    // The shared buffer is cleared so that each layer adds only its own hits.
                    results.Clear();
                    layer.Value.Find(definition.ExtendedBounds, results);

                    cachedFeatures.AddRange(results);
                }
            }
        }

        public void Initialize()
        {
            var fullPath = Directory.Exists(InstalledPath) ? InstalledPath : DiskFileSystem.PackOrContentPath + Scenery.SceneryRoot + definition.SceneryFiles[0];

            var fileSystem = new DiskFileSystem(fullPath);
            var indexedDataFileProvider = new IndexedDataFileProvider(
                fileSystem,
                SceneryAvailability.Instance,
                Constants.Scenery.Path,
                Constants.Scenery.RemotePath,
                "");

            indexedDataFileProvider.Initialize(null);
            Format.RegisterFileProvider(indexedDataFileProvider);

            Format.Initialize(fullPath);

            if (Terrain.Instance == null)
            {
                // No terrain renderer runs (see Terrain), so there is nothing to draw the
                // elevations for: only the tiles are read.
                this.LoadTiles();
                return;
            }

            // Reach devices get the byte variant of the elevation shader; DeviceProfile.Initialize
            // must have run by this point.
            if (DeviceProfile.ProfileType == ProfileType.Reach)
            {
                terrainLayerEffect = InfiniteRunwayGame.Instance.Content.Load<Effect>(InfiniteFlightContentManager.ShaderPath + "ElevationsByte");
            }
            else
            {
                terrainLayerEffect = InfiniteRunwayGame.Instance.Content.Load<Effect>(InfiniteFlightContentManager.ShaderPath + "Elevations");
            }

            // One texel larger than the terrain tile on each axis, matching the quad that Flatten
            // draws.
            terrainTileRenderTarget = new RenderTarget2D(GraphicsDevice, Terrain.Instance.TileSize + 1, Terrain.Instance.TileSize + 1, false, SurfaceFormat.Color, DepthFormat.Depth16);

            this.LoadTiles();
        }

        private void LoadTiles()
        {
            var x = definition.Bounds.Location.X;
            var y = definition.Bounds.Location.Y;
            var w = definition.Bounds.Size.Width;
            var h = definition.Bounds.Size.Height;

            // Reloading starts from empty trees, so tiles from an earlier load are not kept.
            features.Clear();
            features["airport"] = new RTree<SceneryFeature>();
            features["navaid"] = new RTree<SceneryFeature>();

            // Assume all content files have the same naming convention
            var fileName = this.definition.SceneryFiles[0];
            // Dropping the last five characters of the first file name gives the prefix that the
            // tile files share.
            var start = fileName.Remove(fileName.Length - 5);

            // (x % tileSize + tileSize) % tileSize is the remainder made non-negative, since C# %
            // keeps the sign of x. With x = -3 and a size of 2: -3 % 2 = -1, then (-1 + 2) % 2 =
            // 1, so xStart = -3 + 2 - 1 = -2.
            var xStart = x + tileSize - (((x % tileSize) + tileSize) % tileSize);
            var yStart = y + tileSize - (((y % tileSize) + tileSize) % tileSize);

            // Tiles are visited by longitude, then by latitude, as long as their start stays below
            // the far edge of the bounds.
            for (var xx = xStart; xx < x + w; xx += tileSize)
            {
                for (var yy = yStart; yy < y + h; yy += tileSize)
                {
                    // Select right content file
                    var blocFilename = start + String.Format("{0:+00;-00}{1:+000;-000}", yy, xx) + ".su2";

                    // The name puts latitude before longitude, with signs and fixed widths: yy =
                    // 37 and xx = -122 give "+37-122" before ".su2". A null result skips the tile.
                    var tileData = Format.GetFile(blocFilename);

                    if (tileData != null)
                    {
                        // The "elevations" tree and elevationsFeatures are created at the first
                        // tile that is found and gather the elevations of every tile.
                        if (!features.ContainsKey("elevations"))
                        {
                            features["elevations"] = new RTree<SceneryFeature>();

                            elevationsFeatures = new List<SceneryFeature>();
                        }

                        // Each layer of the tile is examined. An elevation raster becomes an
                        // Elevations feature. Any other layer is tried as aviation data, whose
                        // airports and navaids go into their own trees, and layers of other kinds
                        // are ignored.
                        for (var o = 0; o < tileData.Count; ++o)
                        {
                            var rasterLayer = tileData[o] as RasterLayer;
                            if (rasterLayer != null)
                            {
                                if (rasterLayer.Type == RasterLayerType.Elevation)
                                {
                                    var feature = new Elevations(rasterLayer, tileData);

                                    features["elevations"].Insert(feature);

                                    elevationsFeatures.Add(feature);

                                    continue;
                                }
                            }

                            var aviationDataLayer = tileData[o] as AviationDataLayer;
                            if (aviationDataLayer != null)
                            {
                                foreach (var airport in aviationDataLayer.AviationData.Airports)
                                {
                                    features["airport"].Insert(new Airport(airport));
                                }

                                foreach (var navaid in aviationDataLayer.AviationData.Navaids)
                                {
                                    features["navaid"].Insert(new Navaid(navaid));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Widened by Flatten as it scans the raster samples; the range never narrows.
        /// </summary>
        public float MinElevation { private set; get; }

        public float MaxElevation { private set; get; }

        /// <summary>
        /// Needs the effect that Initialize loads, which it does only when a terrain renderer
        /// exists. Each call draws the chosen rasters for the terrain producer's current tile,
        /// passing offset to the shader as DEMOffset.
        /// </summary>
        internal void Flatten(float offset)
        {
            this.terrainLayerEffect.Parameters["DEMOffset"].SetValue(offset);

            if (InfiniteFlightContentManager.EnableRenderDebugDraw)
            {
                GraphicsDevice.Clear(Color.Transparent);
            }

            // Depth and stencil are off and blending is opaque, so each quad overwrites what lies
            // under it.
            GraphicsDevice.DepthStencilState = DepthStencilState.None;
            GraphicsDevice.BlendState = BlendState.Opaque;

            if (!features.ContainsKey("elevations") || features["elevations"] == null)
            {
                return;
            }

            // When extended bounds are set, only the cached features are drawn.
            var cachedElevationFeatures = cachedFeatures != null ? cachedFeatures : elevationsFeatures;
            foreach (var elevationsFeature in cachedElevationFeatures)
            {
                var f = elevationsFeature as Elevations;

                var width = f.Width;
                var height = f.Height;
                // A texture is built for each raster on every call, with one color per sample.
                var encodedElevations = new Color[width * height];
                if (DeviceProfile.ProfileType == ProfileType.Reach)
                {
                    // Only the Reach shader is given the texture size.
                    this.terrainLayerEffect.Parameters["TexWidthHeight"].SetValue(new Vector2(width, height));

                    for (var i = 0; i < f.Data.Length; ++i)
                    {
                        if (f.Data[i] > this.MaxElevation)
                        {
                            this.MaxElevation = f.Data[i];
                        }

                        if (f.Data[i] < this.MinElevation)
                        {
                            this.MinElevation = f.Data[i];
                        }

                        this.EncodeElevation(f.Data[i], ref encodedElevations[i]);
                    }

                    var elevationTexture = new Texture2D(this.GraphicsDevice, width, height);
                    elevationTexture.SetData(encodedElevations);

                    this.terrainLayerEffect.Parameters["AlphaMap"].SetValue(elevationTexture);
                }
                else
                {
                    for(var i=0;i<f.Data.Length;++i)
                    {
                        if (f.Data[i] > this.MaxElevation)
                        {
                            this.MaxElevation = f.Data[i];
                        }

                        if (f.Data[i] < this.MinElevation)
                        {
                            this.MinElevation = f.Data[i];
                        }
                        this.EncodeElevation(f.Data[i], ref encodedElevations[i]);
                    }

                    var elevationTexture = new Texture2D(this.GraphicsDevice, f.Width, f.Height);
                    elevationTexture.SetData(encodedElevations);

                    this.terrainLayerEffect.Parameters["AlphaMap"].SetValue(elevationTexture);
                }

                // Projection and view combined with a translation by the offset of the scenery's
                // Bounds from the producer tile's top-left corner.
                this.terrainLayerEffect.Parameters["WorldViewProjection"].SetValue(
                    GraphicsContext.Current.Transform.Projection
                    * GraphicsContext.Current.Transform.View
                    * Matrix.CreateTranslation(
                        new Vector3(
                            (float)(Bounds.Left - Terrain.Instance.Producer.TileBounds.Left),
                            (float)(Bounds.Top - Terrain.Instance.Producer.TileBounds.Top),
                            0)));

                this.terrainLayerEffect.CurrentTechnique.Passes[0].Apply();

                var tileSize = (float)Terrain.Instance.TileSize;
                // A quad one unit larger than the tile on each axis, placed at the tile's left and
                // top.
                DrawQuad(
                    (float)Terrain.Instance.Producer.TileBounds.Left,
                    (float)Terrain.Instance.Producer.TileBounds.Top,
                    tileSize + 1.0f, tileSize + 1.0f);
                // The texture created for this raster is disposed once it has been drawn, so none
                // outlives the call.
                this.terrainLayerEffect.Parameters["AlphaMap"].GetValueTexture2D().Dispose();
            }
        }

        /// <summary>
        /// The layer name must be a key of features, or the indexer throws KeyNotFoundException. x
        /// is longitude and y is latitude, as GetElevation passes them.
        /// </summary>
        public void GetFeatures(string layerType, double minX, double minY, double maxX, double maxY, IList<SceneryFeature> results)
        {
            features[layerType].Find(new RectangleD(minX, minY, maxX - minX, maxY - minY), results);
        }

        public void DebugDrawFeatures(string layerType, double minX, double minY, double maxX, double maxY)
        {
            var results = new List<SceneryFeature>();
            features[layerType].Find(new RectangleD(minX, minY, maxX - minX, maxY - minY), results);
        }

        /// <summary>
        /// Splits q = value / 609.6 into three bytes: R = floor(q / 100), G is the whole part of q
        /// below 100, and B holds the first two decimals; A is always 255. For value 1000: q ≈
        /// 1.6404, so R = 0, G = 1 and B = floor(6.404 * 10) = 64.
        /// </summary>
        internal void EncodeElevation(float value, ref Color color)
        {
            color.R = 0; color.G = 0; color.B = 0; color.A = 0;

            var inmeters = value / 609.6;
            var flightlevel = (int)Math.Floor(inmeters / 100.0);
            color.R = (byte)flightlevel;
            inmeters = (float)((inmeters - (flightlevel * 100)) / 100.0);
            var feet = (int)Math.Floor(inmeters * 100.0);
            color.G = (byte)feet;
            inmeters = (inmeters - (feet * .01f)) / .001f;
            color.B = (byte)Math.Floor(inmeters * 10);

            color.A = 255;
        }

        /// <summary>
        /// The ground elevation (meters) at a place, from the elevation raster that covers it; sea
        /// level where no tile does.
        /// </summary>
        public float GetElevation(double latitude, double longitude)
        {
            var found = new List<SceneryFeature>();
            // Queries a zero-size rectangle at the point, with longitude as x.
            GetFeatures("elevations", longitude, latitude, longitude, latitude, found);
            // Where rasters overlap, the first one returned is used.
            return found.Count == 0 ? 0 : ((Elevations)found[0]).GetElevation(longitude, latitude);
        }

        public void Deinitialize()
        {
            // The render target exists only if Initialize reached the terrain setup, hence the
            // null check. The effect, loaded through the content manager, is only dropped here.
            this.terrainTileRenderTarget?.Dispose();
            this.terrainLayerEffect = null;
        }

        #endregion Methods
    }
}
