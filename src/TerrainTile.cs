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
        public double StartLatitude { set { } }
        public double StartLongitude { set { } }
        public Texture2D ElevationTexture { set { } }
        public int Height { set { } }
        public int Width { set { } }
        public Texture2D CollisionTexture { set { } }
        
        public int CollisionTextureWidth
        {
	        set
            {
            }
        }

        public int CollisionTextureHeight
        {
	        set
            {
            }
        }

        public TerrainTile() { }

		private void CreateCollisionTexture()
        {
        }

		private void CreateTerrainTexture()
        {
        }

        /// <summary>
        /// The type defaults to Elevation when the caller does not pass one.
        /// </summary>
        public void RenderTile(float aircraftAltitude, MapTileType type = MapTileType.Elevation)
        {
        }

        /// <summary>
        /// There are two variants, one filling 16-bit pixel buffers and one filling 32-bit ones.
        /// </summary>
        void RenderTileInternalShort(int width, int height, Texture2D texture, float airplaneAltitude, MapTileType type, ushort[] pixels)
        {
        }

        void RenderTileInternalInt(int width, int height, Texture2D texture, float airplaneAltitude, MapTileType type, uint[] pixels)
        {
        }

        internal void Dispose()
        {
        }

        public Alvatec.InfiniteRunway.SceneryFeatures.Elevations Elevations
        {
            set
            {
            }
        }
        
        internal void DisposeCollisionTexture()
        {
        }
    }
}
