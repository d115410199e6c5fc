using System;
using System.Collections.Generic;
using System.IO;

namespace Alvatec.InfiniteRunway.IO
{
    /// <summary>
    /// The files of a scenery pack on disk: a folder of tile files.
    /// </summary>
    public class DiskFileSystem
    {
        /// <summary>
        /// Where the program's content folder lies.
        /// </summary>
        public static string PackOrContentPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Root { get; private set; }

        public DiskFileSystem(string root)
        {
            Root = root;
        }

        public Stream Open(string name)
        {
            var path = Path.Combine(Root, name);
            return File.Exists(path) ? File.OpenRead(path) : null;
        }
    }

    /// <summary>
    /// Which scenery packs are on this device.
    /// </summary>
    public class SceneryAvailability
    {
        public static SceneryAvailability Instance { get; } = new SceneryAvailability();
    }

    /// <summary>
    /// Hands out the tiles of one pack, read from its file system.
    /// </summary>
    public class IndexedDataFileProvider
    {
        readonly DiskFileSystem fileSystem;

        public IndexedDataFileProvider(DiskFileSystem fileSystem, SceneryAvailability availability, string path, string remotePath, string key)
        {
            this.fileSystem = fileSystem;
        }

        public string Root
        {
            get { return fileSystem.Root; }
        }

        public void Initialize(object state)
        {
        }

        /// <summary>
        /// The tile of this name, or null when the pack has no such tile.
        /// </summary>
        public TileData GetFile(string name)
        {
            using (var stream = fileSystem.Open(name))
            {
                return stream == null ? null : TileProcessor.Read(stream);
            }
        }
    }

    /// <summary>
    /// The tile files of the registered packs, found by name.
    /// </summary>
    public static class Format
    {
        static readonly List<IndexedDataFileProvider> providers = new List<IndexedDataFileProvider>();

        public static void RegisterFileProvider(IndexedDataFileProvider provider)
        {
            providers.Add(provider);
        }

        /// <summary>
        /// The pack at this path is read through the provider registered last for it.
        /// </summary>
        public static void Initialize(string path)
        {
            var latest = providers.FindLast(p => p.Root == path);
            providers.RemoveAll(p => p.Root == path && p != latest);
        }

        public static TileData GetFile(string name)
        {
            foreach (var provider in providers)
            {
                var tile = provider.GetFile(name);
                if (tile != null) return tile;
            }
            return null;
        }
    }
}
