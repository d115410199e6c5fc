using System;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The world of the shipped scenery pack (the San Francisco Bay), and the tile format and
    /// geodesy it rests on.
    /// </summary>
    public class SceneryTests
    {
        [Fact]
        public void FlightStartsOnTheRunwayAtItsElevationAndTheGroundFollowsTheTiles()
        {
            var core = FlightTests.Load(new Situation { StartLatitude = 37.5078, StartLongitude = -122.4957, StartHeading = 314 });
            core.Update(1 / 60f);
            var state = core.Aircraft.State;
            Assert.Equal("KHAF", state.NearestAirport.Definition.ICAO);
            Assert.Equal("30", state.CurrentRunway.Name);
            Assert.Equal(20, core.Aircraft.GroundElevation, 0.5f);
            Assert.InRange(state.AltitudeAGL, -1, 1);
            core.EndFlight();

            // Over the hills of the peninsula the ground the wheels would meet rises with the tile.
            core = FlightTests.Load(new Situation { StartLatitude = 37.45, StartLongitude = -122.43, StartAltitude = 600, StartSpeed = 50 });
            core.Update(1 / 60f);
            var elevation = core.CurrentScenery.GetElevation(37.45, -122.43);
            Assert.True(elevation > 200, "elevation " + elevation);
            Assert.Equal(elevation, core.PhysicsEngine.Meshes[0].Heights[4, 4], 5f);
            Assert.Equal(600, core.Aircraft.State.AltitudeAGL, 5f);
            core.EndFlight();
        }

        [Fact]
        public void TileWrittenAndReadBackHasTheSameLayers()
        {
            var tile = new TileData { Bounds = new RectangleD(-123, 37, 1, 1) };
            tile.AddLayer(new RasterLayer { Type = LayerType.Elevation, Width = 2, Height = 2, Data = new byte[] { 1, 0, 2, 0, 255, 255, 4, 1 } });
            var airport = new AirportDefinition { ICAO = "KSFO", Elevation = 4 };
            airport.Runway.Add(new RunwayDefinition { Name = "28R", Heading = 298 });
            tile.AddLayer(new AviationDataLayer { Type = LayerType.Airports, AviationData = new AviationData { Airports = { airport }, Navaids = { new VOR { Ident = "SFO", Frequency = 115.8f } } } });
            var file = Path.GetTempFileName();
            TileProcessor.Write(file, tile);

            TileData read;
            using (var stream = File.OpenRead(file)) read = TileProcessor.Read(stream);
            File.Delete(file);
            Assert.Equal(tile.Bounds, read.Bounds);
            var raster = read.Layers.OfType<RasterLayer>().Single();
            Assert.Equal((RasterLayerType.Elevation, 2, 2), (raster.Type, raster.Width, raster.Height));
            Assert.Equal(new byte[] { 1, 0, 2, 0, 255, 255, 4, 1 }, raster.Data);
            var data = read.Layers.OfType<AviationDataLayer>().Single().AviationData;
            Assert.Equal("28R", data.Airports.Single(a => a.ICAO == "KSFO").Runway[0].Name);
            Assert.IsType<VOR>(data.Navaids.Single());
        }

        [Fact]
        public void LatitudeLongitudeAltitudeSurviveTheWayToEarthCentredCoordinatesAndBack()
        {
            var lla = new Coordinate(MathHelper.ToRadians(45), MathHelper.ToRadians(10)) { Altitude = 1000 };
            Datum.Wgs84.ConvertLLAToECEF(ref lla, out Vector3D ecef);
            Datum.Wgs84.ConvertECEFToLLA(ref ecef, out Coordinate back);
            Assert.Equal(lla.Latitude, back.Latitude, 1e-6);
            Assert.Equal(lla.Longitude, back.Longitude, 1e-6);
            Assert.Equal(1000, back.Altitude, 1.0);
        }

        [Fact]
        public void ElevationsEncodeIntoColoursThatDecodeWithinAStepAboveAndBelowSeaLevel()
        {
            var scenery = new Scenery();
            foreach (var elevation in new[] { 0f, 1234.5f, 1600f, 8848f, -10f, -420f })
            {
                var color = new Color();
                scenery.EncodeElevation(elevation, ref color);
                Assert.True(color.G < 100 && color.B < 100, elevation + ": " + color);
                var decoded = ((sbyte)color.R * 100 + color.G + color.B / 100f) * 609.6f;
                Assert.InRange(decoded, elevation - 6.1f, elevation + 0.01f);
            }
        }
    }
}
