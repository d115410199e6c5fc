using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.SceneryFeatures;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The aviation data of a tile: its airports and navaids.
    /// </summary>
    [ProtoContract]
    public class AviationData
    {
        [ProtoMember(1)]
        public List<AirportDefinition> Airports { get; set; } = new List<AirportDefinition>();

        [ProtoMember(2)]
        public List<NavaidBase> Navaids { get; set; } = new List<NavaidBase>();
    }

    /// <summary>
    /// An airport: its codes, its reference point and elevation (meters), and one runway entry per
    /// runway end. Its bounds (MinX..MaxY, degrees) hold all its runway ends.
    /// </summary>
    [ProtoContract]
    public class AirportDefinition
    {
        [ProtoMember(1)]
        public string ICAO { get; set; }
        [ProtoMember(2)]
        public string FullName { get; set; }
        [ProtoMember(3)]
        public double Latitude { get; set; }
        [ProtoMember(4)]
        public double Longitude { get; set; }
        [ProtoMember(5)]
        public float Elevation { get; set; }
        [ProtoMember(6)]
        public List<RunwayDefinition> Runway { get; set; } = new List<RunwayDefinition>();

        public double MinX { get { return Extent(r => r.Longitude, Math.Min, Longitude); } }
        public double MinY { get { return Extent(r => r.Latitude, Math.Min, Latitude); } }
        public double MaxX { get { return Extent(r => r.Longitude, Math.Max, Longitude); } }
        public double MaxY { get { return Extent(r => r.Latitude, Math.Max, Latitude); } }

        double Extent(Func<RunwayDefinition, double> value, Func<double, double, double> pick, double start)
        {
            foreach (var runway in Runway) start = pick(start, value(runway));
            return start;
        }
    }

    /// <summary>
    /// One runway end: its name ("28L"), the threshold, the true heading flown along it (degrees),
    /// its length and width (meters), and flags (Runway.BestVariationFlag).
    /// </summary>
    [ProtoContract]
    public class RunwayDefinition
    {
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public double Latitude { get; set; }
        [ProtoMember(3)]
        public double Longitude { get; set; }
        [ProtoMember(4)]
        public float Heading { get; set; }
        [ProtoMember(5)]
        public float Length { get; set; }
        [ProtoMember(6)]
        public float Width { get; set; }
        [ProtoMember(7)]
        public int Variations { get; set; }
    }

    /// <summary>
    /// A runway of a flight: the elevation of its airport, its definitions and its name.
    /// </summary>
    public class Runway
    {
        public const int BestVariationFlag = 1;

        public float Elevation { get; private set; }
        public RunwayDefinition[] Definitions { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Its two ends as the flight's world places them.
        /// </summary>
        public RunwayEndDefinition[] Ends { get; set; }

        public Runway(float elevation, RunwayDefinition[] definitions, string name)
        {
            Elevation = elevation;
            Definitions = definitions;
            Name = name;
        }
    }

    /// <summary>
    /// A radio navigation aid or a fix: its identifier, name, place (degrees) and frequency (MHz,
    /// kHz for an NDB, 0 for a fix).
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(VOR))]
    [ProtoInclude(200, typeof(Fix))]
    public class NavaidBase
    {
        [ProtoMember(1)]
        public string Ident { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public double Latitude { get; set; }
        [ProtoMember(4)]
        public double Longitude { get; set; }
        [ProtoMember(5)]
        public float Frequency { get; set; }
    }

    [ProtoContract]
    public class VOR : NavaidBase
    {
    }

    [ProtoContract]
    public class Fix : NavaidBase
    {
    }

    [ProtoContract]
    public class Airway
    {
        [ProtoMember(1)]
        public string AirwayID { get; set; }
    }

    [ProtoContract]
    public class AreaShape
    {
    }

    [ProtoContract]
    public class Building
    {
    }

    /// <summary>
    /// The scenery's features of one layer, searched by rectangle.
    /// </summary>
    public class RTree<T> where T : SceneryFeature
    {
        readonly List<T> items = new List<T>();

        public void Insert(T item)
        {
            items.Add(item);
        }

        public void Find(RectangleD bounds, IList<T> results)
        {
            foreach (var item in items)
            {
                if (item.Bounds.Intersects(bounds)) results.Add(item);
            }
        }
    }

    /// <summary>
    /// Where a flight can start: a runway end of an airport, at the airport's elevation.
    /// </summary>
    public class SituationStartLocation
    {
        /// <summary>
        /// Parked off the situation's runway, beside its end, facing it: the scenery has no gates.
        /// </summary>
        public static readonly SituationStartLocation AtGate = new SituationStartLocation { RunwayName = "Gate" };

        public string AirportICAO { get; set; }
        public string RunwayName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Heading { get; set; }
        public float Elevation { get; set; }

        /// <summary>
        /// A start in the air: the height above the ground (meters) and the speed (m/s).
        /// </summary>
        public float Altitude { get; set; }
        public float Speed { get; set; }

        public override string ToString()
        {
            return AirportICAO + " " + RunwayName;
        }
    }
}
