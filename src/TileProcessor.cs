/*
 * Defines the tile file format and its reader and writer. A file starts with a length-prefixed
 * protobuf TileHeader holding the tile's bounds and, for each layer type name, the offset and size
 * of that layer's bytes. The serialized layers follow back to back. Write serializes each layer
 * into a memory buffer while recording its range, then writes the header and the buffer. Read
 * parses the header, seeks to each range and deserializes it as a SceneryLayer, whose ProtoInclude
 * tags restore the right subclass. TileData holds the bounds and layers in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Layer type names; a layer's Type string is also its key in the tile header.
    /// </summary>
    public class LayerType
    {
        public const string CoastlineLand = "CoastlineLand";
        public const string CoastlineWater = "CoastlineWater";
        public const string AirportBoundary = "AirportBoundary";
        public const string Taxiways = "Taxiways";
        public const string Road = "Road";
        public const string Golf = "Golf";
        public const string Water = "Water";
        public const string Elevation = "Elevation";
        public const string AviationLight = "AviationLight";
        public const string AviationHeavy = "AviationHeavy";
        public const string Forest = "Forest";
        public const string Urban = "Urban";
        public const string Buildings = "Buildings";
        public const string Coastlines = "Coastlines";
        public const string Airports = "Airports";
        public const string Airways = "Airways";
        public const string Fixes = "Fixes";
        public const string Ndbs = "Ndbs";
        public const string Vors = "Vors";
        public const string Airspaces = "Airspaces";
    }

    /// <summary>
    /// The types of raster layer, by the names tiles are written with.
    /// </summary>
    public static class RasterLayerType
    {
        public const string Elevation = LayerType.Elevation;
    }

    [ProtoContract]
    public class TileHeader
    {
        private RectangleD bounds;
        /// <summary>
        /// There is one entry per layer Type. If a tile has two layers of the same Type, Write
        /// keeps only the later one's range, so Read returns only that layer.
        /// </summary>
        private Dictionary<string, LayerInfo> layerLocations = new Dictionary<string, LayerInfo>();

        [ProtoMember(1)]
        public RectangleD Bounds
        {
            get { return this.bounds; }
            set
            {
                this.bounds = value;
            }
        }

        [ProtoMember(2)]
        public Dictionary<string, LayerInfo> LayerLocations
        {
            get { return this.layerLocations; }
            set
            {
                this.layerLocations = value;
            }
        }
    }

    [ProtoContract]
    public class LayerInfo
    {
        /// <summary>
        /// Counted from the first byte after the header, not from the start of the file.
        /// </summary>
        private long offset;
        private long size;

        [ProtoMember(1)]
        public long Offset
        {
            get { return this.offset; }
            set
            {
                this.offset = value;
            }
        }

        [ProtoMember(2)]
        public long Size
        {
            get { return this.size; }
            set
            {
                this.size = value;
            }
        }
    }

    public class TileData
    {
        private RectangleD bounds;
        private List<SceneryLayer> layers = new List<SceneryLayer>();

        public RectangleD Bounds
        {
            get { return this.bounds; }
            set
            {
                this.bounds = value;
            }
        }

        public List<SceneryLayer> Layers
        {
            get { return this.layers; }
            set
            {
                this.layers = value;
            }
        }

        /// <summary>
        /// Latitude is read from the rectangle's Top and Bottom, and longitude from its Left and
        /// Right.
        /// </summary>
        public double MinLatitude
        {
            get { return this.bounds.Top; }
        }

        public double MaxLatitude
        {
            get { return this.bounds.Bottom; }
        }

        public double MinLongitude
        {
            get { return this.bounds.Left; }
        }

        public double MaxLongitude
        {
            get { return this.bounds.Right; }
        }

        public int Count
        {
            get { return this.layers.Count; }
        }

        public SceneryLayer this[int index]
        {
            get { return this.layers[index]; }
        }

        internal void AddLayer(SceneryLayer newLayer)
        {
            this.layers.Add(newLayer);
        }
    }

    /// <summary>
    /// These tags choose the subclass on the wire; changing one breaks reading tiles already
    /// written.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(AviationDataLayer))]
    [ProtoInclude(200, typeof(VectorLayer))]
    [ProtoInclude(300, typeof(RasterLayer))]
    [ProtoInclude(400, typeof(BuildingLayer))]
    public class SceneryLayer
    {
        private String type;

        [ProtoMember(1)]
        public String Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
            }
        }
    }

    [ProtoContract]
    public class AviationDataLayer : SceneryLayer
    {
        private AviationData data;

        [ProtoMember(2)]
        public AviationData AviationData
        {
            get { return this.data; }
            set
            {
                this.data = value;
            }
        }
    }

    [ProtoContract]
    public class VectorLayer : SceneryLayer
    {
        private AreaShape[] shapes;

        [ProtoMember(2)]
        public AreaShape[] Shapes
        {
            get { return this.shapes; }
            set
            {
                this.shapes = value;
            }
        }
    }

    [ProtoContract]
    public class BuildingLayer : SceneryLayer
    {
        private Building[] data;

        [ProtoMember(2)]
        public Building[] Buildings
        {
            get { return this.data; }
            set
            {
                this.data = value;
            }
        }
    }

    [ProtoContract]
    public class RasterLayer : SceneryLayer
    {
        private int width;
        private int height;
        private byte[] data;

        [ProtoMember(2)]
        public Int32 Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
            }
        }

        [ProtoMember(3)]
        public Int32 Height
        {
            get { return this.height; }
            set
            {
                this.height = value;
            }
        }

        [ProtoMember(4)]
        public byte[] Data
        {
            get { return this.data; }
            set
            {
                this.data = value;
            }
        }
    }

    public class TileProcessor
    {

        /// <summary>
        /// Layers go through a memory buffer first because the header, which lists every range,
        /// must be written before them.
        /// </summary>
        internal static void Write(string filename, TileData tileData)
        {
            var header = new TileHeader { Bounds = tileData.Bounds };
            var data = new MemoryStream();
            foreach (var layer in tileData.Layers)
            {
                // Each range is the buffer's growth for one layer: a 120-byte first layer gets
                // offset 0 and size 120, and an 80-byte second layer gets offset 120 and size 80.
                var offset = data.Length;
                // The layer is serialized as its runtime type, so the subclass's members are
                // written too.
                SerializeData(data, layer);
                header.LayerLocations[layer.Type] = new LayerInfo { Offset = offset, Size = data.Length - offset };
            }

            using (var stream = File.Create(filename))
            {
                // The length prefix lets Read find where the header stops and the layer bytes
                // begin.
                Serializer.SerializeWithLengthPrefix(stream, header, PrefixStyle.Base128);
                data.WriteTo(stream);
            }
        }

        private static void SerializeData(Stream stream, object header)
        {
            Serializer.NonGeneric.Serialize(stream, header);
        }

        /// <summary>
        /// Reads a tile that Write wrote: the header, then each layer from its byte range.
        /// </summary>
        internal static TileData Read(Stream stream)
        {
            var header = Serializer.DeserializeWithLengthPrefix<TileHeader>(stream, PrefixStyle.Base128);
            // Layer offsets count from this position, and setting Position later requires a
            // seekable stream.
            var start = stream.Position;
            var tileData = new TileData { Bounds = header.Bounds };
            // Layers come back in the dictionary's order, which Read does not tie to the order in
            // which they were written.
            foreach (var location in header.LayerLocations.Values)
            {
                stream.Position = start + location.Offset;
                var bytes = new byte[location.Size];
                // Throws if the stream ends before the layer's Size bytes have been read.
                stream.ReadExactly(bytes);
                // A separate stream holding just these bytes keeps the deserializer from reading
                // into the next layer.
                tileData.AddLayer(Serializer.Deserialize<SceneryLayer>(new MemoryStream(bytes)));
            }
            return tileData;
        }
    }
}
