using System;
using System.Threading;


using System.Collections.Generic;
using BEPUphysics.CollisionTests;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;

namespace Alvatec.InfiniteRunway
{
    public static class MapTilesManager
    {
        /// <summary>
        /// Shared by every caller, because the class and all its state are static.
        /// </summary>
        static List<TerrainTile> tiles = new List<TerrainTile>();
        static Queue<TerrainTile> loadingQueue = new Queue<TerrainTile>();
        
        /// <summary>
        /// ReaderWriterLockSlim is non-recursive by default, so taking the lock again on the same
        /// thread throws.
        /// </summary>
        static ReaderWriterLockSlim loadingQueueLock = new ReaderWriterLockSlim();

        static TerrainTile currentTile;

        static Action<float> RenderTileAction;

        /// <summary>
        /// Tile counts for terrain and for collision are kept apart: 7 and 5.
        /// </summary>
        static int tileCount = 7;

        static int collisionTileCount = 5;

        public static void Dispose()
        { }

        private static void ClearingAllTiles()
        { }

        public static void Update(float aircraftAltitude)
        { }

        internal static void ClearAllTiles()
        { }

        internal static void ClearCollisionTiles()
        { }

        public static int TileSize
        {
            set
            {
            }
        }

        public static int CollisionTileSize
        {
            set
            {
            }
        }
    }
}
