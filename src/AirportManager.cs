using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.SceneryFeatures;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The airports of the flight's scenery, the runway ends a flight can start from (in that
    /// order, the menu's location numbers), and the airport and runway an aircraft is at. The
    /// airports join the program's aviation database, found by their ICAO codes.
    /// </summary>
    public class AirportManager
    {
        const double MetersPerDegree = 6371000 * Math.PI / 180;

        public List<Airport> Airports { get; } = new List<Airport>();

        public List<SituationStartLocation> StartLocations { get; } = new List<SituationStartLocation>();

        public AirportManager(Scenery scenery)
        {
            var found = new List<SceneryFeature>();
            var bounds = scenery.Bounds;
            scenery.GetFeatures("airport", bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, found);
            foreach (Airport airport in found)
            {
                var definition = airport.Definition;
                this.Airports.Add(airport);
                Scenery.Airports.AirportPoints.Points.Add(new Vector2D(definition.Longitude, definition.Latitude));
                if (AviationDatabase.Instance.GetAirportByICAO(definition.ICAO) == null)
                    AviationDatabase.Instance.Airports.Add(new Place { Name = definition.FullName, ICAO = definition.ICAO, Position = new Coordinate(definition.Latitude, definition.Longitude), Region = scenery });
                foreach (var runway in definition.Runway)
                {
                    this.StartLocations.Add(new SituationStartLocation { AirportICAO = definition.ICAO, RunwayName = runway.Name, Latitude = runway.Latitude, Longitude = runway.Longitude, Heading = runway.Heading, Elevation = airport.ElevationInMeters });
                }
            }
        }

        public Airport GetNearestAirport(Coordinate location)
        {
            Airport nearest = null;
            double nearestDistance = double.MaxValue;
            foreach (var airport in this.Airports)
            {
                Offset(airport.Definition.Latitude, airport.Definition.Longitude, location, out double east, out double north);
                var distance = east * east + north * north;
                if (distance < nearestDistance)
                {
                    nearest = airport;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The runway end of the airport that the place lies on, facing within 90 degrees of its
        /// heading; null when off its runways.
        /// </summary>
        public Runway GetCurrentRunway(Airport airport, Coordinate location, float heading)
        {
            foreach (var runway in airport.Definition.Runway)
            {
                Offset(runway.Latitude, runway.Longitude, location, out double east, out double north);
                var angle = MathHelper.ToRadians(runway.Heading);
                var along = east * Math.Sin(angle) + north * Math.Cos(angle);
                var across = east * Math.Cos(angle) - north * Math.Sin(angle);
                var turn = Math.Abs((heading - runway.Heading + 540) % 360 - 180);
                if (along > -runway.Width && along < runway.Length && Math.Abs(across) < runway.Width / 2 && turn < 90)
                {
                    return new Runway(airport.ElevationInMeters, new[] { runway }, runway.Name);
                }
            }
            return null;
        }

        /// <summary>
        /// The runway end becomes the autopilot's approach: the localizer along its heading, the
        /// glide slope 3 degrees down to 300 m past its threshold, at the airport's elevation.
        /// </summary>
        public void SetApproachRunway(AirportDefinition airport, RunwayDefinition runway)
        {
            var core = Core.InfiniteRunwayCore.Instance;
            var aircraft = core.Aircraft;
            var threshold = core.ToPosition(new Coordinate(runway.Latitude, runway.Longitude) { Altitude = airport.Elevation + aircraft.Configuration.ResetAltitudeOffset });
            var angle = MathHelper.ToRadians(runway.Heading);
            var autopilot = aircraft.Systems.Autopilot;
            autopilot.GlidePath = new Core.GlidePathInfo(threshold + new Vector3((float)Math.Sin(angle), 0, -(float)Math.Cos(angle)) * 300, MathHelper.ToRadians(3));
            autopilot.RunwayHeading = runway.Heading;
        }

        /// <summary>
        /// Meters east and north of a place (degrees) to another.
        /// </summary>
        internal static void Offset(double latitude, double longitude, Coordinate location, out double east, out double north)
        {
            north = (location.Latitude - latitude) * MetersPerDegree;
            east = (location.Longitude - longitude) * MetersPerDegree * Math.Cos(MathHelper.ToRadians((float)latitude));
        }
    }

    /// <summary>
    /// The navaids and fixes of the flight's scenery.
    /// </summary>
    public class AviationDataManager
    {
        public List<NavaidBase> Navaids { get; } = new List<NavaidBase>();

        public AviationDataManager(Scenery scenery)
        {
            var found = new List<SceneryFeature>();
            var bounds = scenery.Bounds;
            scenery.GetFeatures("navaid", bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, found);
            foreach (Navaid navaid in found) this.Navaids.Add(navaid.Definition);
        }
    }
}
