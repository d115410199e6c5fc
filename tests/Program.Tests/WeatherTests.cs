/*
 * Checks how weather reports are decoded into fields and shown as text with their units, and how
 * those fields change a flight and a live session. The first test class runs report strings
 * through a fresh decoder and compares each field's text. It then feeds a decoded report into a
 * running flight and checks replay and rewind against what was recorded. It ends by converting
 * single values into each of their units. The second class owns a live test fixture, posts weather
 * settings for the first session, and watches the flight's wind and the map's info panel take them
 * up.
 */
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Weather;
using Xunit;
using Runway = Alvatec.InfiniteRunway.Weather.Runway;

namespace Program.Tests
{
    /// <summary>
    /// Weather reports decoded field by field, as they are shown with their units.
    /// </summary>
    public class WeatherTests
    {
        /// <summary>
        /// Each report gets a new decoder, so no field carries over from an earlier parse.
        /// </summary>
        static Metar Decode(string report)
        {
            var metar = new Metar();
            metar.Parse(report);
            return metar;
        }

        [Fact]
        public void TheExampleReportDecodesAsItsCommentSays()
        {
            var m = Decode("KPIT 300152Z 29013KT 1/2SM VC FG VV002 27/27 A3004 RMK AO2 FG BCFG OVC002");
            Assert.Equal("KPIT", m.icao);
            Assert.Equal("30 01:52 Z", m.time.TextandUnit);
            Assert.Equal("290°", m.wind.Direction.TextandUnit);
            Assert.Equal("13 KNOTS", m.wind.Speed.TextandUnit);
            Assert.Null(m.wind.Gust);
            // A visibility of 1/2SM is turned into a decimal, so the text reads 0.5.
            Assert.Equal("0.5 MI", m.visibilityList.Single().TextandUnit);
            Assert.Equal("VC FG", m.weatherList.Single().TextandUnit);
            // VV002 is a vertical visibility given in hundreds of feet, so 002 is shown as 200 FT.
            Assert.Equal("VV 200 FT", m.cloudsList.Single().TextandUnit);
            Assert.Equal("27 C", m.temperature.TextandUnit);
            Assert.Equal("27 C", m.dewpoint.TextandUnit);
            // Temperature and dewpoint are equal at 27, so the humidity derived from them is 100
            // %.
            Assert.Equal("100 %", m.humidity.TextandUnit);
            Assert.Equal("30.04 inHg", m.pressure.TextandUnit);
            // Changing only the unit index shows the same stored pressure again, now converted
            // from inches to millibars.
            m.pressure.Unit = (int)Pressure.Units.MilliBar;
            Assert.Equal("1017.27 mBar", m.pressure.TextandUnit);
            Assert.Equal("AO2 FG BCFG OVC002", m.remarks);
            Assert.Equal("AO2", m.type);
            // With a 200 ft ceiling and half a mile of visibility, the report falls in the lowest
            // category.
            Assert.Equal("LIFR", m.notes);
        }

        [Fact]
        public void VariableGustingWindAndSeveralCloudLayers()
        {
            var m = Decode("METAR EGLL 121350Z AUTO 25015G28KT 210V290 9999 R27L/M0600V1200FT/U -SHRA FEW012 SCT025CB BKN040 OVC100 M02/M05 Q0998 RMK P0012");
            Assert.Equal("EGLL", m.icao);
            Assert.Equal("AUTO", m.reportMod);
            Assert.Equal("250°", m.wind.Direction.TextandUnit);
            Assert.Equal("15 KNOTS", m.wind.Speed.TextandUnit);
            Assert.Equal("28 KNOTS", m.wind.Gust.TextandUnit);
            Assert.Equal("210°", m.wind.VarDirBeg.TextandUnit);
            Assert.Equal("290°", m.wind.VarDirEnd.TextandUnit);
            // 9999 is shown as more than ten kilometres, not as a plain distance.
            Assert.Equal(">10 KM", m.visibilityList.Single().TextandUnit);
            var runway = m.runwayList.Single();
            // In R27L/M0600V1200FT/U, M gives LessThan, L is the approach side and U is the
            // tendency.
            Assert.Equal(("27", "L", "U", Alvatec.InfiniteRunway.Weather.Runway.How.LessThan), (runway.Id, runway.Approach, runway.Tendency, runway.HowTo));
            Assert.Equal(("600 FT", "1200 FT"), (runway.MinLength.TextandUnit, runway.MaxLength.TextandUnit));
            Assert.Equal("- SH RA", m.weatherList.Single().TextandUnit);
            Assert.Equal(new[] { "FEW 1200 FT", "SCT 2500 FT CB", "BKN 4000 FT" }, m.cloudsList.Select(c => c.TextandUnit));
            Assert.Equal("-2 C", m.temperature.TextandUnit);
            Assert.Equal("-5 C", m.dewpoint.TextandUnit);
            // At -2 C with a dewpoint of -5 C, the derived humidity is 79.93 %.
            Assert.Equal("79.93 %", m.humidity.TextandUnit);
            Assert.Equal("998 mBar", m.pressure.TextandUnit);
            // P0012 gives 0.12 inches of precipitation.
            Assert.Equal("0.12 In", m.precipitation.TextandUnit);
            Assert.Equal("VFR", m.notes);

            // The same variable is reused for a second report, which Decode parses into a new
            // decoder.
            m = Decode("KDEN 011200Z VRB03KT 1 1/2SM +TSRA OVC008 A2992 RMK AO2 P0000");
            Assert.Equal("VRB", m.wind.Direction.TextandUnit);
            // The mixed fraction 1 1/2SM adds up to 1.5 miles.
            Assert.Equal("1.5 MI", m.visibilityList.Single().TextandUnit);
            Assert.Equal("+ TS RA", m.weatherList.Single().TextandUnit);
            // P0000 is shown as a trace, not as zero inches.
            Assert.Equal("Trace", m.precipitation.TextandUnit);
            Assert.Equal("IFR", m.notes);
        }
    
        [Fact]
        public void AReportMovesTheFlightsWeatherAndReplayAndRewindBringTheRecordedBack()
        {
            var core = FlightTests.Load(new Situation());
            var atmosphere = core.Atmosphere;
            // The flight runs about 1.17 seconds (70 frames at 1/60 s) in calm air, so the
            // recording holds calm states before the report arrives.
            for (int i = 0; i < 70; i++) core.Update(1 / 60f);
            var report = Decode("KPIT 300152Z 29013G20KT 1/2SM FG VV002 27/27 A3004");
            // The targets start from the current atmosphere and take the report's values where the
            // report gives them.
            core.SetWeatherTargets(WeatherState.FromReport(report, WeatherState.Capture(atmosphere)));
            // Temperature is stored in kelvin and reaches the report's 27 C at once, while the
            // wind still eases.
            Assert.Equal(27, atmosphere.GroundLevelTemperature - 273.15f, 3);

            // The wind eases from calm toward 290° at 13 kt (6.69 m/s) gusting 7 kt more.
            for (int i = 0; i < 180; i++) core.Update(1 / 60f);
            // After three more seconds the speed is above calm but still below its 6.69 m/s
            // target.
            Assert.InRange(atmosphere.WindSpeed, 1, 6.6f);
            // The direction moves from its calm 270° toward 290°, so it sits between them.
            Assert.InRange(atmosphere.WindDirection, 271, 289);
            Assert.InRange(atmosphere.GustSpeed, 0.5f, 3.5f);
            // The lower bound is about half a statute mile in metres, and the upper bound is below
            // the starting 50000 m.
            Assert.InRange(atmosphere.Visibility, 805, 49000);

            // Played back, the weather is the one recorded: calm at the start, the report's at the end.
            var replay = core.ReplayManager;
            float windAtEnd = atmosphere.WindSpeed;
            replay.Play(1);
            core.Update(1 / 60f);
            // One frame into playback, the wind is back at the first recorded state.
            Assert.Equal(0f, atmosphere.WindSpeed);
            replay.SetProgress(1, true);
            // Jumping to the end of the recording brings back the wind measured before playback
            // began.
            Assert.Equal(windAtEnd, atmosphere.WindSpeed, 1);
            // Recording resumes, so the rewind below works from the recorded states.
            replay.PlayState = PlayState.Record;

            // Back to the oldest state kept: taken in the calm, before the report.
            core.Aircraft.Reset15SecondsAgo();
            // Only about four seconds have been recorded, less than 15, so the rewind lands on the
            // first calm state.
            Assert.Equal((0f, 270f, 50000f), (atmosphere.WindSpeed, atmosphere.WindDirection, atmosphere.Visibility));
            Assert.Equal(15, atmosphere.GroundLevelTemperature - 273.15f, 3);
            core.EndFlight();
        }

        [Fact]
        public void EachValueShowsInEachOfItsUnits()
        {
            // Sets each unit index in turn and collects the text, which leaves the value in its
            // last unit.
            string[] Shown(WxBase value)
            {
                return value.UnitArray.Select((unit, i) => { value.Unit = i; return value.TextandUnit; }).ToArray();
            }
            var distance = new LDistance();
            distance.SetValue(1, "NMI");
            // One nautical mile is stored as 1852 m, and each other unit is derived from that.
            Assert.Equal(new[] { "1852 M", "1.85 KM", "6076.12 FT", "1.15 MI", "1 NMI" }, Shown(distance));
            var speed = new Speed();
            speed.SetValue(36, "km/h");
            // 36 km/h is 10 m/s.
            Assert.Equal(new[] { "10 m/s", "36 km/h", "32.81 ft/s", "22.37 MPH", "19.44 KNOTS" }, Shown(speed));
            var pressure = new Pressure();
            pressure.SetValue(1013.25, "mBar");
            // 1013.25 mBar is one standard atmosphere, which is 29.92 inHg.
            Assert.Equal(new[] { "29.92 inHg", "1013.25 mBar", "1 atm" }, Shown(pressure));
            var depth = new SDistance();
            depth.SetValue(2.54, "cm");
            // 2.54 cm is exactly one inch.
            Assert.Equal(new[] { "1 In", "25.4 mm", "2.54 cm" }, Shown(depth));
            var temperature = new Temperature { NoData = "n/a" };
            // Before any value is set, the text is the NoData string.
            Assert.Equal("n/a", temperature.TextandUnit);
            temperature.SetValue(-40, "C");
            // -40 is the one reading that is the same in F and C.
            Assert.Equal(new[] { "-40 F", "-40 C" }, Shown(temperature));
            Assert.Equal(new[] { "45°" }, Shown(new Angle { Degrees = 45 }));
            Assert.Equal(new[] { "55 %" }, Shown(new Humidity { Value = 55 }));
            var time = new WxTime();
            // 1440 minutes make one day, so 1530 minutes read as day 1 at 01:30.
            time.SetValue(1440 + 90, "Z");
            Assert.Equal("1 01:30 Z", time.TextandUnit);
        }
    }

    /// <summary>
    /// A live session's weather, set on the game server stand-in, in the flight and on the map.
    /// </summary>
    public class SessionWeatherTests : System.IDisposable
    {
        /// <summary>
        /// One frame at 60 Hz, used for every update step in this class.
        /// </summary>
        const float Frame = 1 / 60f;
        /// <summary>
        /// Each test gets its own live fixture, and Dispose closes it.
        /// </summary>
        readonly LiveTests live = new LiveTests();

        public void Dispose()
        {
            live.Dispose();
        }

        /// <summary>
        /// Signs up, chooses the first session and gives it these weather settings.
        /// </summary>
        internal static void JoinSessionWith(string name, Alvatec.InfiniteRunway.Cloud.WeatherSettings settings)
        {
            // The session must be chosen before the address is built, because the address uses the
            // session ID.
            LiveTests.SignUp(name);
            LiveTests.ChooseSession(0);
            string address = Alvatec.InfiniteRunway.Core.Utils.Settings.ServerAddress("https://live.example/live/" + Alvatec.InfiniteRunway.Cloud.Session.MultiplayerSessionID + "/weather/settings");
            // The post blocks until the server answers.
            var sent = new System.Net.Http.HttpClient().PostAsync(address, new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(settings))).Result;
            Assert.True(sent.IsSuccessStatusCode);
        }

        [Fact]
        public void TheNearestStationsReportMovesTheFlightsWindTowardIt()
        {
            // The two stations report different winds, so the wind the flight moves toward shows
            // which station was chosen.
            JoinSessionWith("wes", new WeatherSettings { WeatherStations = new[]
            {
                new WeatherStation { ICAO = "KSFO", Metar = "KSFO 141200Z 18030KT 9999 15/10 Q1013" },
                new WeatherStation { ICAO = "KHAF", Metar = "KHAF 141200Z 36005KT 9999 15/10 Q1013" },
            } });
            PageManager.ResetPage(new MultiplayerMenuPage("Live", PlayMode.Multiplayer));
            TestUi.Tap(Strings.OK);
            TestUi.WaitUntil(() => PageManager.CurrentPage is LoadingPage);
            var flight = (LoadingPage)PageManager.CurrentPage;
            while (!flight.Core.Initialized) flight.Update(Frame);
            Atmosphere atmosphere = flight.Core.Atmosphere;
            // The flight starts calm, before any report has been applied.
            Assert.Equal(0, atmosphere.WindSpeed);

            // KSFO's report, 180° at 30 kt (15.4 m/s), is the one the wind eases toward.
            TestUi.WaitUntil(() => { flight.Update(Frame); return atmosphere.WindSpeed > 1; });
            // The direction moves from 270° toward KSFO's 180°.
            Assert.InRange(atmosphere.WindDirection, 180, 269);
            // The speed is still below its 15.4 m/s target when this check runs.
            Assert.InRange(atmosphere.WindSpeed, 1, 15);
            // Signed out first: the logbook's upload waits for a signed-in flight's.
            InfiniteFlightCloudService.SignOut();
            flight.Core.EndFlight();
        }

        [Fact]
        public void AnAirportTappedOnTheMapShowsItsDecodedReport()
        {
            // The global override gives one report for every airport, here KHAF's.
            JoinSessionWith("wyn", new WeatherSettings { GlobalOverride = "KHAF 141200Z 09005G15KT 9999 FEW012 BKN030 15/10 Q1013" });
            ATCManager program = LiveTests.Join("WYN1");
            ATCManager.Instance = program;
            var core = FlightTests.Load(new Situation());
            core.Update(Frame);
            var page = new NavigationPage();
            UIManager.Instance.Root = page;
            page.Bounds = new Rectangle(0, 0, 1024, 768);
            page.Update(0);
            // These map coordinates are expected to select KHAF.
            TestUi.Tap(page.CurrentMap.ToScreen(37.5134, -122.5012));
            Assert.Equal("KHAF", page.CurrentMap.SelectedItem.ICAO);
            // The modal dialog is cleared before the test waits on the info panel.
            UIManager.Instance.ModalDialog = null;

            // The expected text is built from the decoded fields: 09005G15KT becomes 90° 5 KNOTS G
            // 15 KNOTS, BKN030 becomes 3000 FT, and the category is MVFR.
            string shown = string.Format(Strings.MapItemWeather, "14 12:00 Z", "90° 5 KNOTS G 15 KNOTS", ">10 KM", "FEW 1200 FT, BKN 3000 FT", "15 C", "10 C", "1013 mBar", "MVFR");
            TestUi.WaitUntil(() => TestUi.Find<TextBlock>(page.InfoControl).Any(t => t.Text == shown), program);
            InfiniteFlightCloudService.SignOut();
            core.EndFlight();
        }
    }
}
