using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;


using BEPUphysics.CollisionTests;

namespace Alvatec.InfiniteRunway
{
	//This class represents one tile of the entire map.
	public class TerrainTile
	{
		/// <summary>
		/// One 16-bit color per altitude band, ordered by the altitude noted above each entry (from
		/// -500 up to 1000), so an entry's index is its band's position in that order. Inserting or
		/// removing a band shifts every later index.
		/// </summary>
		static ushort[] AltitudeColorsInt = new ushort[]
        {
			//-500
			35841,

			//-132
			38913,

			//0
			43269,

			//5
			44818,

			//10
			46367,

			//20
			53831,

			//40
			59462,

			//60
			49530,

			//80
			43355,

			//100
			4337,
			
			//200
			43973,

			//300
			48248,

			//400
			54387,

			//500
			41565,

			//600
			45883,

			//700
			41827,

			//800
			37761,

			//900
			33701,

			//1000
			29635,
        };
        
        /// <summary>
        /// Starts false, so a new tile is not treated as mid-render.
        /// </summary>
        private bool isRendering = false;

        //keep track of the color pixels and a texture for when rendering
        static ushort[] collisionPixels;
        /// <summary>
        /// Both pixel buffers are static, so every tile shares one copy. Two tiles filling them at
        /// the same time would overwrite each other's pixels.
        /// </summary>
        static ushort[] terrainPixels;

        /// <summary>
        /// AutoResetEvent lets one waiter through per Set and then resets itself. A second waiter
        /// needs its own Set.
        /// </summary>
        AutoResetEvent completionEvent;

        double startLatitude;
        double startLongitude;

        //this texture hold the 16bit data of elevation
        Texture2D elevationTexture;

        //the dimensions of the elevation data
        int height;
        int width;

        Texture2D collisionTexture;

        /// <summary>
        /// Stored apart from width and height, so the collision texture can have a different size
        /// from the elevation data.
        /// </summary>
        int collisionTextureWidth;
        int collisionTextureHeight;

        SceneryFeatures.Elevations elevations;

        /// <summary>
        /// The lowest altitude of each band of AltitudeColorsInt, in meters.
        /// </summary>
        static readonly float[] AltitudeBands = { -500, -132, 0, 5, 10, 20, 40, 60, 80, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };

        /// <summary>
        /// Where the terrain comes within this many meters under the aircraft, the collision map
        /// shows it.
        /// </summary>
        const float CollisionMargin = 150;

        public double StartLatitude { get { return startLatitude; } set { startLatitude = value; } }
        public double StartLongitude { get { return startLongitude; } set { startLongitude = value; } }
        public Texture2D ElevationTexture { get { return elevationTexture; } set { elevationTexture = value; } }
        public int Height { get { return height; } set { height = value; } }
        public int Width { get { return width; } set { width = value; } }
        public Texture2D CollisionTexture { get { return collisionTexture; } set { collisionTexture = value; } }
        
        public int CollisionTextureWidth
        {
            get { return collisionTextureWidth; }
	        set
            {
                collisionTextureWidth = value;
            }
        }

        public int CollisionTextureHeight
        {
            get { return collisionTextureHeight; }
	        set
            {
                collisionTextureHeight = value;
            }
        }

        /// <summary>
        /// The place the tile covers, in degrees (X longitude, Y latitude).
        /// </summary>
        public Alvatec.Framework.RectangleD Bounds
        {
            get { return elevations.Bounds; }
        }

        public TerrainTile()
        {
            completionEvent = new AutoResetEvent(false);
        }

        static GraphicsDevice Device
        {
            get { return InfiniteRunwayGame.Instance == null ? null : InfiniteRunwayGame.Instance.GraphicsDevice; }
        }

		private void CreateCollisionTexture()
        {
            collisionTextureWidth = width;
            collisionTextureHeight = height;
            if (collisionTexture == null && Device != null)
                collisionTexture = new Texture2D(Device, collisionTextureWidth, collisionTextureHeight, false, SurfaceFormat.Color);
        }

		private void CreateTerrainTexture()
        {
            if (elevationTexture == null && Device != null)
                elevationTexture = new Texture2D(Device, width, height, false, SurfaceFormat.Bgr565);
        }

        /// <summary>
        /// The type defaults to Elevation when the caller does not pass one. The elevation map
        /// colours each sample by its band; the collision map marks the terrain that comes near
        /// the aircraft's altitude. Waiters on the tile are released when it is done.
        /// </summary>
        public void RenderTile(float aircraftAltitude, MapTileType type = MapTileType.Elevation)
        {
            isRendering = true;
            if (type == MapTileType.Elevation)
            {
                CreateTerrainTexture();
                if (terrainPixels == null || terrainPixels.Length < width * height)
                    terrainPixels = new ushort[width * height];
                RenderTileInternalShort(width, height, elevationTexture, aircraftAltitude, type, terrainPixels);
            }
            else
            {
                CreateCollisionTexture();
                RenderTileInternalInt(collisionTextureWidth, collisionTextureHeight, collisionTexture, aircraftAltitude, type, new uint[collisionTextureWidth * collisionTextureHeight]);
            }
            isRendering = false;
            completionEvent.Set();
        }

        /// <summary>
        /// There are two variants, one filling 16-bit pixel buffers and one filling 32-bit ones.
        /// The raster's first row is its southern edge, the texture's its northern one.
        /// </summary>
        void RenderTileInternalShort(int width, int height, Texture2D texture, float airplaneAltitude, MapTileType type, ushort[] pixels)
        {
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    float elevation = elevations.Data[row * width + column];
                    int band = AltitudeBands.Length - 1;
                    while (band > 0 && elevation < AltitudeBands[band])
                        band--;
                    // The table holds blue in the high five bits; the texture's Bgr565 holds red there.
                    ushort color = AltitudeColorsInt[band];
                    pixels[(height - 1 - row) * width + column] = (ushort)(((color & 0x1F) << 11) | (color & 0x7E0) | (color >> 11));
                }
            }
            if (texture != null)
                texture.SetData(pixels, 0, width * height);
        }

        void RenderTileInternalInt(int width, int height, Texture2D texture, float airplaneAltitude, MapTileType type, uint[] pixels)
        {
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    float clearance = airplaneAltitude - elevations.Data[row * width + column];
                    Color color = clearance < 0 ? Color.Red : clearance < CollisionMargin ? Color.Yellow : Color.Transparent;
                    pixels[(height - 1 - row) * width + column] = color.PackedValue;
                }
            }
            if (texture != null)
                texture.SetData(pixels);
        }

        internal void Dispose()
        {
            if (elevationTexture != null)
                elevationTexture.Dispose();
            elevationTexture = null;
            DisposeCollisionTexture();
        }

        public Alvatec.InfiniteRunway.SceneryFeatures.Elevations Elevations
        {
            get { return elevations; }
            set
            {
                elevations = value;
                width = value.Width;
                height = value.Height;
                startLatitude = value.Bounds.Top;
                startLongitude = value.Bounds.Left;
            }
        }
        
        internal void DisposeCollisionTexture()
        {
            if (collisionTexture != null)
                collisionTexture.Dispose();
            collisionTexture = null;
        }
    }
}
