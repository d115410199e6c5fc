using System.Collections.Generic;
using System.Linq;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The kinds of ATC position a facility at an airport can be.
    /// </summary>
    public enum FacilityType
    {
        Ground,
        Tower,
        Approach,
        Departure,
        Center,
    }

    /// <summary>
    /// A place on the map, such as an airport: its name, ICAO code, position and the region it
    /// lies in.
    /// </summary>
    public class Place
    {
        public string Name { get; set; }
        public string ICAO { get; set; }
        public Coordinate Position { get; set; }
        public Scenery Region { get; set; }
    }

    /// <summary>
    /// The airports the program knows, looked up by their ICAO codes.
    /// </summary>
    public class AviationDatabase
    {
        public static AviationDatabase Instance { get; } = new AviationDatabase();

        public List<Place> Airports { get; } = new List<Place>();

        /// <summary>
        /// The airport with this ICAO code, or null when there is none.
        /// </summary>
        public Place GetAirportByICAO(string icao)
        {
            return Airports.FirstOrDefault(a => a.ICAO == icao);
        }
    }
}
