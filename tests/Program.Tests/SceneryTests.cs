/*
 * Checks the shipped scenery as a flight sees it: the start runway and elevation, the ground mesh
 * under the aircraft, the map's context menu, and autopilot navigation and approach. It also
 * checks the underlying formats: tile write and read, multi-tile regions, geodetic conversion and
 * colour-encoded elevations. Flight tests load a core through FlightTests.Load or Airborne, step
 * it at 1/60 s and end it with EndFlight. BearingFrom and AngleOff turn the aircraft's heading and
 * a target coordinate into a heading error.
 */
using System;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Core;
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
            // The start point is on a runway at KHAF, heading 314.
            var core = FlightTests.Load(new Situation { StartLatitude = 37.5078, StartLongitude = -122.4957, StartHeading = 314 });
            core.Update(1 / 60f);
            var state = core.Aircraft.State;
            Assert.Equal("KHAF", state.NearestAirport.Definition.ICAO);
            Assert.Equal("30", state.CurrentRunway.Name);
            // The runway elevation must be 20 within 0.5, and the aircraft must be within 1 m of
            // the ground.
            Assert.Equal(20, core.Aircraft.GroundElevation, 0.5f);
            Assert.InRange(state.AltitudeAGL, -1, 1);
            core.EndFlight();

            // Over the hills of the peninsula the ground the wheels would meet rises with the tile.
            core = FlightTests.Load(new Situation { StartLatitude = 37.45, StartLongitude = -122.43, StartAltitude = 600, StartSpeed = 50 });
            core.Update(1 / 60f);
            var elevation = core.CurrentScenery.GetElevation(37.45, -122.43);
            Assert.True(elevation > 200, "elevation " + elevation);
            // The elevation under the aircraft must match a sample of the first physics mesh
            // within 5, so the wheels meet the tile's ground.
            Assert.Equal(elevation, core.PhysicsEngine.Meshes[0].Heights[4, 4], 5f);
            // The start altitude is measured above the ground, so the AGL reads about 600.
            Assert.Equal(600, core.Aircraft.State.AltitudeAGL, 5f);
            core.EndFlight();

            // The regions page lists the pack and the downloadable region (its purchase button asks the cloud service, which the game makes at start).
            new InfiniteFlightCloudService();
            var regions = TestUi.Show(new RegionsPage());
            // The page lists exactly these two regions in this order.
            Assert.Equal(new[] { "San Francisco Bay Area", "Sierra Nevada Foothills" }, TestUi.Find<ListBox>(regions.mainGrid).Single().Items.Cast<Scenery>().Select(s => s.FullName));
        }

        [Fact]
        public void AnAirportTappedOnTheMapIsAddedToTheFlightPlanFromItsContextMenu()
        {
            var core = FlightTests.Load(new Situation());
            core.Update(1 / 60f);
            new UIManager(null);
            var page = new NavigationPage();
            UIManager.Instance.Root = page;
            // The page is given a 1024×768 size and updated once, so the map is laid out before
            // screen positions are computed.
            page.Bounds = new Rectangle(0, 0, 1024, 768);
            page.Update(0);
            var map = page.CurrentMap;
            // The tap lands on the airport's coordinates converted to screen space.
            TestUi.Tap(map.ToScreen(37.5134, -122.5012));
            Assert.Equal("KHAF", map.SelectedItem.ICAO);

            var menu = Assert.IsType<Alvatec.InfiniteRunway.UI.ContextMenu>(UIManager.Instance.ModalDialog);
            Assert.Equal(Strings.AddToFPL, menu.Items[0]);
            // Tapping the first menu item adds the airport as the only waypoint, makes it the
            // active leg and closes the menu.
            TestUi.Tap(menu.GetItemBounds(0).Center.ToVector2());
            Assert.Equal("KHAF", core.FlightPlan.Waypoints.Single().ICAO);
            Assert.Equal(0, core.FlightPlan.ActiveLeg);
            Assert.Null(UIManager.Instance.ModalDialog);

            core.EndFlight();
            // The page is reset so later tests do not start on the navigation page.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
        }

        static float BearingFrom(AircraftState state, double latitude, double longitude)
        {
            // Offset returns the target's east and north distances from the aircraft.
            AirportManager.Offset(state.Location.Latitude, state.Location.Longitude, new Coordinate(latitude, longitude), out double east, out double north);
            // Atan2(east, north) gives a bearing clockwise from north; for example equal east and
            // north give 45°.
            return MathHelper.ToDegrees((float)Math.Atan2(east, north));
        }

        static float AngleOff(float heading, float bearing)
        {
            // The difference is wrapped into −180..180 and taken as an absolute value. For
            // example, heading 10 and bearing 350 give 20, not 340.
            return Math.Abs(MathHelper.ToDegrees(MathHelper.WrapAngle(MathHelper.ToRadians(bearing - heading))));
        }

        /// <summary>
        /// A flight started in the air, the throttle held, after its first frame.
        /// </summary>
        static InfiniteRunwayCore Airborne(Situation situation, float throttle)
        {
            var core = FlightTests.Load(situation);
            // The throttle is held before the first frame, so the engine already runs at this
            // setting when the flight starts.
            core.FlightCommands.ThrottleAxis.OverrideValue = throttle;
            core.Update(1 / 60f);
            return core;
        }

        [Fact]
        public void AutopilotInNavTurnsTowardTheNextWaypointAndTakesTheOneAfterOnPassage()
        {
            // 3 km south-east of the SFO VOR, heading west; then Oakland's VOR, north-east of it.
            var core = Airborne(new Situation { StartLatitude = 37.6004, StartLongitude = -122.3497, StartHeading = 270, StartAltitude = 600, StartSpeed = 50 }, 0.8f);
            var state = core.Aircraft.State;
            var autopilot = core.Aircraft.Systems.Autopilot;
            // Both idents are added through the same command the program uses, and one frame
            // applies them to the flight plan.
            InputService.Instance.CommandsManager.AddWaypointsCommand.Execute(new[] { new CommandParameter { Value = "SFO" }, new CommandParameter { Value = "OAK" } });
            core.Update(1 / 60f);
            autopilot.EnableNavMode = autopilot.EnableAltitude = true;
            // The current altitude is held; the autopilot target is in feet, hence metres ×
            // 3.28084.
            autopilot.TargetAltitude = state.AltitudeMSL * 3.28084f;
            autopilot.Enabled = true;

            // After 20 s the first leg is still active, and the heading must point within 15° of
            // the first waypoint.
            for (int i = 0; i < 20 * 60; i++) core.Update(1 / 60f);
            Assert.Equal(0, core.FlightPlan.ActiveLeg);
            Assert.InRange(AngleOff(state.HeadingTrue, BearingFrom(state, 37.6195, -122.3738)), 0, 15);

            // The loop runs up to 90 s until passing the first waypoint makes the second leg
            // active.
            for (int i = 0; i < 90 * 60 && core.FlightPlan.ActiveLeg == 0; i++) core.Update(1 / 60f);
            Assert.Equal(1, core.FlightPlan.ActiveLeg);
            for (int i = 0; i < 60 * 60; i++) core.Update(1 / 60f);
            // After 60 more seconds the autopilot is still on in Nav mode and heading within 15°
            // of the second waypoint.
            Assert.True(autopilot.Enabled && autopilot.EnableNavMode);
            Assert.InRange(AngleOff(state.HeadingTrue, BearingFrom(state, 37.7259, -122.2237)), 0, 15);
            core.EndFlight();
        }

        [Fact]
        public void ApproachCapturesTheChosenRunwaysLocalizerAndGlideSlopeAndLandsOnIt()
        {
            // 8 km out on the extended centre line of San Francisco's 28R, on the glide slope.
            var core = Airborne(new Situation { StartLatitude = 37.5798, StartLongitude = -122.2771, StartHeading = 298, StartAltitude = 420, StartSpeed = 40 }, 0.5f);
            var state = core.Aircraft.State;
            var autopilot = core.Aircraft.Systems.Autopilot;
            var ksfo = core.AirportManager.Airports.Single(a => a.Definition.ICAO == "KSFO").Definition;
            // The airport's first runway is set as the approach runway; the assertion below checks
            // that the landing is on 28R.
            core.AirportManager.SetApproachRunway(ksfo, ksfo.Runway[0]);
            autopilot.EnableApproach = autopilot.EnableSpeed = true;
            autopilot.TargetSpeed = 70;
            autopilot.Enabled = true;
            // Flight continues for up to 300 s until the aircraft is on the ground.
            for (int i = 0; i < 300 * 60 && !state.IsOnGround; i++) core.Update(1 / 60f);
            Assert.True(state.IsOnGround);
            Assert.Equal("28R", state.CurrentRunway.Name);
            core.EndFlight();
        }

        [Fact]
        public void TileWrittenAndReadBackHasTheSameLayers()
        {
            var tile = new TileData { Bounds = new RectangleD(-123, 37, 1, 1) };
            // A 2×2 elevation raster stored in 8 bytes, two per sample.
            tile.AddLayer(new RasterLayer { Type = LayerType.Elevation, Width = 2, Height = 2, Data = new byte[] { 1, 0, 2, 0, 255, 255, 4, 1 } });
            var airport = new AirportDefinition { ICAO = "KSFO", Elevation = 4 };
            airport.Runway.Add(new RunwayDefinition { Name = "28R", Heading = 298 });
            tile.AddLayer(new AviationDataLayer { Type = LayerType.Airports, AviationData = new AviationData { Airports = { airport }, Navaids = { new VOR { Ident = "SFO", Frequency = 115.8f } } } });
            var file = Path.GetTempFileName();
            // The tile is written to a temporary file and read back through a stream; the file is
            // deleted once read.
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
            // The navaid comes back as its own subtype, not just as a navaid.
            Assert.IsType<VOR>(data.Navaids.Single());
        }

        [Fact]
        public void EveryTileOfARegionKeepsItsElevations()
        {
            // Two tiles are written into a pack folder under the scenery root in documents.
            var folder = Path.Combine(FileSystem.DocumentsRoot, Scenery.SceneryRoot + "Two.pack");
            Directory.CreateDirectory(folder);
            foreach (var x in new[] { -122, -121 })
            {
                var tile = new TileData { Bounds = new RectangleD(x, 37, 1, 1) };
                // The elevation for each tile is its negated longitude, 122 or 121. Each sample
                // stores it in its first byte with a zero second byte.
                byte e = (byte)-x;
                tile.AddLayer(new RasterLayer { Type = LayerType.Elevation, Width = 2, Height = 2, Data = new byte[] { e, 0, e, 0, e, 0, e, 0 } });
                // The file names are Two+37-122.su2 and Two+37-121.su2.
                TileProcessor.Write(Path.Combine(folder, "Two+37" + x + ".su2"), tile);
            }
            // The region spans longitude −122.5 to −120.5, across both tiles.
            var scenery = new Scenery { Definition = new SceneryDefinition { SceneryFiles = new[] { "Two.pack" }, Bounds = new RectangleD(-122.5, 36.5, 2, 1) } };
            scenery.Initialize();
            // −121.5 falls in the tile from −122 and −120.5 in the tile from −121, so each tile's
            // elevation must be read back from its own file.
            Assert.Equal((122f, 121f), (scenery.GetElevation(37.5, -121.5), scenery.GetElevation(37.5, -120.5)));
        }

        [Fact]
        public void LatitudeLongitudeAltitudeSurviveTheWayToEarthCentredCoordinatesAndBack()
        {
            // Latitude and longitude are in radians and altitude in metres. The round trip must
            // agree within 1e-6 rad and 1 m.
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
                // G and B stay below 100, so each works as one base-100 digit.
                Assert.True(color.G < 100 && color.B < 100, elevation + ": " + color);
                // The signed R gives negative elevations. One unit of B is 6.096 m, G 609.6 m and
                // R 60960 m. For example, 8848 gives G = 14 and B = 51, which decode to 14.51 ×
                // 609.6 ≈ 8845.3.
                var decoded = ((sbyte)color.R * 100 + color.G + color.B / 100f) * 609.6f;
                // Encoding rounds down, so decoding may fall up to one B step (about 6.1 m) below
                // the input and never above it.
                Assert.InRange(decoded, elevation - 6.1f, elevation + 0.01f);
            }
        }
    }
}
