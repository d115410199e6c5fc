/*
 * Keeps the static list of map tiles for the current scenery and redraws them for the aircraft's
 * altitude. Update takes the write lock, builds one TerrainTile per elevation feature when the
 * list is empty, and moves the queued tiles into the list. Then, outside the lock, it renders each
 * tile first as an elevation map and then as a collision map. ClearAllTiles disposes the tiles and
 * empties the queue under the same lock, so the next Update builds them again.
 */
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
        static List<TerrainTile> tiles = new List<TerrainTile>();
        /// <summary>
        /// Tiles wait here until Update moves them into tiles while holding loadingQueueLock.
        /// </summary>
        static Queue<TerrainTile> loadingQueue = new Queue<TerrainTile>();
        
        static ReaderWriterLockSlim loadingQueueLock = new ReaderWriterLockSlim();

        static TerrainTile currentTile;

        static Action<float> RenderTileAction;

        static int tileCount = 7;

        static int collisionTileCount = 5;

        static int tileSize;

        static int collisionTileSize;

        /// <summary>
        /// The tiles made so far, for the map to draw.
        /// </summary>
        public static List<TerrainTile> Tiles
        {
            get { return tiles; }
        }

        public static void Dispose()
        {
            ClearAllTiles();
        }

        /// <summary>
        /// Called from ClearAllTiles while the write lock is held.
        /// </summary>
        private static void ClearingAllTiles()
        {
            foreach (var tile in tiles)
                tile.Dispose();
            tiles.Clear();
            currentTile = null;
        }

        /// <summary>
        /// The first call makes one tile per elevation raster of the flight's scenery; then each
        /// tile is drawn again for the aircraft's altitude, its elevation map and its collision map.
        /// </summary>
        public static void Update(float aircraftAltitude)
        {
            loadingQueueLock.EnterWriteLock();
            try
            {
                // An empty list, whether at first or after ClearAllTiles, makes the tiles be built
                // again from the elevation features covering the whole scenery bounds.
                if (tiles.Count == 0)
                {
                    var scenery = Core.InfiniteRunwayCore.Instance.CurrentScenery;
                    var found = new List<SceneryFeature>();
                    scenery.GetFeatures("elevations", scenery.Bounds.Left, scenery.Bounds.Top, scenery.Bounds.Right, scenery.Bounds.Bottom, found);
                    foreach (SceneryFeatures.Elevations elevations in found)
                        loadingQueue.Enqueue(new TerrainTile { Elevations = elevations });
                }
                while (loadingQueue.Count > 0)
                    tiles.Add(loadingQueue.Dequeue());
            }
            finally
            {
                loadingQueueLock.ExitWriteLock();
            }
            foreach (var tile in tiles)
            {
                // currentTile is left pointing at the last tile drawn.
                currentTile = tile;
                tile.RenderTile(aircraftAltitude);
                tile.RenderTile(aircraftAltitude, MapTileType.Collision);
            }
        }

        internal static void ClearAllTiles()
        {
            loadingQueueLock.EnterWriteLock();
            try
            {
                ClearingAllTiles();
                loadingQueue.Clear();
            }
            finally
            {
                loadingQueueLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Only the collision textures are disposed. Each tile's next collision render creates a
        /// new one, because its texture is then null.
        /// </summary>
        internal static void ClearCollisionTiles()
        {
            foreach (var tile in tiles)
                tile.DisposeCollisionTexture();
        }

        public static int TileSize
        {
            get { return tileSize; }
            set
            {
                tileSize = value;
            }
        }

        public static int CollisionTileSize
        {
            get { return collisionTileSize; }
            set
            {
                collisionTileSize = value;
            }
        }
    }
}
