#region Using directives

using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.IO;

#endregion

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Base type for anything stored in the scenery R-trees. Bounds is the rectangle the trees
    /// search on, and Footprint holds the outline points.
    /// </summary>
    public class SceneryFeature
    {
        #region Properties

        public RectangleD Bounds { get; protected set; }

        public Vector2D[] Footprint { get; protected set; }

        /// <summary>
        /// The setter is private, so subclasses can fill this dictionary but cannot replace it.
        /// </summary>
        public Dictionary<string, object> Attributes { get; private set; }

        #endregion
    }
}

namespace Alvatec.InfiniteRunway.SceneryFeatures
{
    /// <summary>
    /// A scenery feature built from an AirportDefinition. SmoothLandingcript reads its
    /// ElevationInMeters to build the landing runway.
    /// </summary>
    public class Airport : SceneryFeature
    {
        #region Properties

        public AirportDefinition Definition { get; private set; }

        public float ElevationInMeters { get; private set; }

        #endregion

        #region Constructors

        public Airport(AirportDefinition definition)
        {
        }

        #endregion
    }

    /// <summary>
    /// A scenery feature wrapping a NavaidBase definition.
    /// </summary>
    public class Navaid : SceneryFeature
    {
        public NavaidBase Definition { get; private set; }

        public Navaid(NavaidBase definition)
        {
        }
    }

    /// <summary>
    /// A scenery feature built from an AreaShape definition.
    /// </summary>
    public class LandCover : SceneryFeature
    {
        public LandCover(AreaShape definition)
        {
        }
    }

    public class Airway : SceneryFeature
    {
        #region Properties

        public Alvatec.InfiniteRunway.Airway Definition { get; private set; }

        #endregion

        #region Constructors

        public Airway(Alvatec.InfiniteRunway.Airway definition)
        {
        }

        #endregion
    }

    public class Building : SceneryFeature
    {
        #region Properties

        public Alvatec.InfiniteRunway.Building Definition { get; private set; }

        #endregion

        #region Constructors

        public Building(Alvatec.InfiniteRunway.Building definition)
        {
        }

        #endregion
    }

    /// <summary>
    /// One elevation raster from a tile. Flatten reads Data as Width by Height samples, one texel
    /// per entry.
    /// </summary>
    public class Elevations : SceneryFeature
    {
        #region Properties

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// Flatten sizes its texture as Width * Height but loops over Data.Length, so the two must
        /// agree.
        /// </summary>
        public short[] Data { get; private set; }

        #endregion

        #region Constructors

        public Elevations(RasterLayer rasterLayer, TileData tileData)
        {
        }

        #endregion
    }
}
