using System.Linq;
using Alvatec.InfiniteRunway.Weather;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Weather reports decoded field by field, as they are shown with their units.
    /// </summary>
    public class WeatherTests
    {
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
            Assert.Equal("0.5 MI", m.visibilityList.Single().TextandUnit);
            Assert.Equal("VC FG", m.weatherList.Single().TextandUnit);
            Assert.Equal("VV 200 FT", m.cloudsList.Single().TextandUnit);
            Assert.Equal("27 C", m.temperature.TextandUnit);
            Assert.Equal("27 C", m.dewpoint.TextandUnit);
            Assert.Equal("100 %", m.humidity.TextandUnit);
            Assert.Equal("30.04 inHg", m.pressure.TextandUnit);
            m.pressure.Unit = (int)Pressure.Units.MilliBar;
            Assert.Equal("1017.27 mBar", m.pressure.TextandUnit);
            Assert.Equal("AO2 FG BCFG OVC002", m.remarks);
            Assert.Equal("AO2", m.type);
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
            Assert.Equal(">10 KM", m.visibilityList.Single().TextandUnit);
            var runway = m.runwayList.Single();
            Assert.Equal(("27", "L", "U", Runway.How.LessThan), (runway.Id, runway.Approach, runway.Tendency, runway.HowTo));
            Assert.Equal(("600 FT", "1200 FT"), (runway.MinLength.TextandUnit, runway.MaxLength.TextandUnit));
            Assert.Equal("- SH RA", m.weatherList.Single().TextandUnit);
            Assert.Equal(new[] { "FEW 1200 FT", "SCT 2500 FT CB", "BKN 4000 FT" }, m.cloudsList.Select(c => c.TextandUnit));
            Assert.Equal("-2 C", m.temperature.TextandUnit);
            Assert.Equal("-5 C", m.dewpoint.TextandUnit);
            Assert.Equal("79.93 %", m.humidity.TextandUnit);
            Assert.Equal("998 mBar", m.pressure.TextandUnit);
            Assert.Equal("0.12 In", m.precipitation.TextandUnit);
            Assert.Equal("VFR", m.notes);

            m = Decode("KDEN 011200Z VRB03KT 1 1/2SM +TSRA OVC008 A2992 RMK AO2 P0000");
            Assert.Equal("VRB", m.wind.Direction.TextandUnit);
            Assert.Equal("1.5 MI", m.visibilityList.Single().TextandUnit);
            Assert.Equal("+ TS RA", m.weatherList.Single().TextandUnit);
            Assert.Equal("Trace", m.precipitation.TextandUnit);
            Assert.Equal("IFR", m.notes);
        }
    }
}
