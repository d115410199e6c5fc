/*
 * Feature types kept in the spatial trees of Scenery, each placed by its Bounds, with longitude as
 * x and latitude as y. Airports and navaids wrap aviation definitions. Elevations holds a raster
 * of 16-bit samples and interpolates the ground height at a point.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.IO;

#endregion

namespace Alvatec.InfiniteRunway
{
    public class SceneryFeature
    {
        #region Properties

        public RectangleD Bounds { get; protected set; }

        public Vector2D[] Footprint { get; protected set; }

        public Dictionary<string, object> Attributes { get; private set; }

        #endregion
    }
}

namespace Alvatec.InfiniteRunway.SceneryFeatures
{
    public class Airport : SceneryFeature
    {
        #region Properties

        public AirportDefinition Definition { get; private set; }

        public float ElevationInMeters { get; private set; }

        public Coordinate Coordinate
        {
            // A new Coordinate is built from the definition on every read.
            get { return new Coordinate(Definition.Latitude, Definition.Longitude); }
        }

        #endregion

        #region Constructors

        public Airport(AirportDefinition definition)
        {
            this.Definition = definition;
            this.ElevationInMeters = definition.Elevation;
            // The bounds span MinX to MaxX and MinY to MaxY of the definition.
            this.Bounds = new RectangleD(definition.MinX, definition.MinY, definition.MaxX - definition.MinX, definition.MaxY - definition.MinY);
        }

        #endregion
    }

    public class Navaid : SceneryFeature
    {
        public NavaidBase Definition { get; private set; }

        public Navaid(NavaidBase definition)
        {
            this.Definition = definition;
            // A navaid is a point: a zero-size rectangle at its longitude and latitude.
            this.Bounds = new RectangleD(definition.Longitude, definition.Latitude, 0, 0);
        }
    }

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

    public class Elevations : SceneryFeature
    {
        #region Properties

        public int Width { get; private set; }

        public int Height { get; private set; }

        public short[] Data { get; private set; }

        #endregion

        #region Constructors

        public Elevations(RasterLayer rasterLayer, TileData tileData)
        {
            this.Width = rasterLayer.Width;
            this.Height = rasterLayer.Height;
            // Two raw bytes make one sample, copied in the machine's byte order, and an odd
            // trailing byte is dropped. The bounds are those of the whole tile.
            this.Data = new short[rasterLayer.Data.Length / 2];
            System.Buffer.BlockCopy(rasterLayer.Data, 0, this.Data, 0, this.Data.Length * 2);
            this.Bounds = tileData.Bounds;
        }

        /// <summary>
        /// The elevation (meters) at a place of the tile, between its four nearest samples. Row 0
        /// lies along the southern edge, column 0 along the western one.
        /// </summary>
        public float GetElevation(double longitude, double latitude)
        {
            var x = MathHelper.Clamp((float)((longitude - Bounds.Left) / Bounds.Width * (Width - 1)), 0, Width - 1);
            var y = MathHelper.Clamp((float)((latitude - Bounds.Top) / Bounds.Height * (Height - 1)), 0, Height - 1);
            // The Min caps keep x0 + 1 and y0 + 1 inside the grid, so Width and Height must be at
            // least 2. With Width 5 and a place 3/8 of the way across, x = 1.5, x0 = 1 and fx =
            // 0.5, which gives the mean of columns 1 and 2. On the east edge x = 4, x0 is capped
            // at 3 and fx = 1, so column 4 is used exactly.
            int x0 = Math.Min((int)x, Width - 2), y0 = Math.Min((int)y, Height - 2);
            float fx = x - x0, fy = y - y0;
            // Samples are stored row by row, so index y0 * Width + x0 is column x0 of row y0.
            float south = MathHelper.Lerp(Data[y0 * Width + x0], Data[y0 * Width + x0 + 1], fx);
            float north = MathHelper.Lerp(Data[(y0 + 1) * Width + x0], Data[(y0 + 1) * Width + x0 + 1], fx);
            return MathHelper.Lerp(south, north, fy);
        }

        #endregion
    }
}
