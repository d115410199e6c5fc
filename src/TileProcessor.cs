using System;
using System.Collections.Generic;
using System.IO;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Layer type names used as keys in a tile's layer directory and in SceneryLayer.Type.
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
    /// A tile file begins with this header: the tile bounds and where each layer's data lies in the
    /// file.
    /// </summary>
    [ProtoContract]
    public class TileHeader
    {
        private Dictionary<string, LayerInfo> layerLocations;

        [ProtoMember(1)]
        public RectangleD Bounds
        {
            set
            {
            }
        }

        [ProtoMember(2)]
        public Dictionary<string, LayerInfo> LayerLocations
        {
            set
            {
            }
        }
    }

    /// <summary>
    /// Offset and Size give a layer's byte range within the tile file, allowing one layer to be
    /// read without the others.
    /// </summary>
    [ProtoContract]
    public class LayerInfo
    {
        private long offset;
        private long size;

        [ProtoMember(1)]
        public long Offset
        {
            set
            {
            }
        }

        [ProtoMember(2)]
        public long Size
        {
            set
            {
            }
        }
    }

    public class TileData
    {
        private List<SceneryLayer> layers;

        public RectangleD Bounds
        {
            set
            {
            }
        }

        public List<SceneryLayer> Layers
        {
            set
            {
            }
        }

        public double MinLatitude
        {
            get;
        }

        public double MaxLatitude
        {
            get;
        }

        public double MinLongitude
        {
            get;
        }

        public double MaxLongitude
        {
            get;
        }


        internal void AddLayer(SceneryLayer newLayer)
        {
        }
    }

    /// <summary>
    /// The ProtoInclude tags 100-400 identify the subclass in stored data; changing them makes
    /// existing tiles unreadable.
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
            set
            {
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
            set
            {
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
            set
            {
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
            set
            {
            }
        }
    }

    /// <summary>
    /// Data holds a width by height raster grid.
    /// </summary>
    [ProtoContract]
    public class RasterLayer : SceneryLayer
    {
        private int width;
        private int height;
        private byte[] data;

        [ProtoMember(2)]
        public Int32 Width
        {
            set
            {
            }
        }

        [ProtoMember(3)]
        public Int32 Height
        {
            set
            {
            }
        }

        [ProtoMember(4)]
        public byte[] Data
        {
            set
            {
            }
        }
    }

    public class TileProcessor
    {

        /// <summary>
        /// Writes a tile to the given file.
        /// </summary>
        internal static void Write(string filename, TileData tileData)
        {
        }

        private static void SerializeData(Stream stream, object header)
        {
        }
    }
}
