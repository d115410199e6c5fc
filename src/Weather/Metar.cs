using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alvatec.InfiniteRunway.Weather
{
    /// <summary>
    /// Weather report split into raw text, station identity and typed values. ClearFields starts
    /// every field as an empty value, never null.
    /// </summary>
    public class Metar
    {
        // these are various useful strings from the metar
        public string metarStr; // the raw (cleaned) data               "KPIT 300152Z 29013KT 1/2SM VC FG VV002 27/27 A3004 RMK AO2 FG BCFG OVC002"
        public string notes;    // derived info for user display

        // file parameters
        public string icao; // identifies the source of the data               "KPIT"
        public WxTime time; // day and time of the observation, UTC            "300152Z"
        public string type; // station type                                   "AO2" -> AUTO is for an automatic weather station

        public string remarks; // anything after RMK
        public string reportMod; // modifiers for the report                 "COR" -- correction; "AMD" -- amendment; "RTD" -- report delayed -> hourlies that don't make it on time; "NIL" -- no report because at least one instrument is out; "VC" -- vicinity significant changes; "FG VV002" -- "fog vertical visibility 200ft"
        public Temperature temperature;
        public Temperature dewpoint;
        public Humidity humidity;
        public Pressure pressure;
        public Precipitation precipitation;

        // derived parameters
        public Wind wind; // derived

        // use when a specific visibility is needed as opposed to the message string
        public List<Visibility> visibilityList;
        public List<Weather> weatherList; // this group is to provide a specific group (ie. one colored red, displayed in center, doesn't have to be highest visibility, etc.)
        public List<Clouds> cloudsList;
        public List<Runway> runwayList;

        public Metar()
        {
            ClearFields();
        }

        /// <summary>
        /// Resets to empty strings and fresh value objects, so one instance can be reused between
        /// reports and read without null checks.
        /// </summary>
        public void ClearFields()
        {
            metarStr = "";
            notes = "";
            time = new WxTime();
            icao = "";
            type = "";
            remarks = "";
            reportMod = "";
            temperature = new Temperature();
            dewpoint = new Temperature();
            humidity = new Humidity();
            pressure = new Pressure();
            precipitation = new Precipitation();
            wind = new Wind();

            // Group lists start empty rather than null, so a count of zero is the empty case.
            visibilityList = new List<Visibility>();
            weatherList = new List<Weather>();
            cloudsList = new List<Clouds>();
            runwayList = new List<Runway>();
        }

        const int MaxCloudGroup = 3;
        const int MaxVisibilityGroup = 3;
        const int MaxWeatherGroup = 3;
        const int MaxRunwayGroup = 4;

        readonly RegCompare timeReg = new RegCompare(@"^(\d{2})(\d{2})(\d{2})Z$");
        readonly RegCompare modReg = new RegCompare(@"^(AUTO|COR|AMD|RTD|NIL|CC[A-Z])$");
        readonly RegCompare windReg = new RegCompare(@"^(\d{3}|VRB)(\d{2,3})(G(\d{2,3}))?(KT|MPS|KMH)$");
        readonly RegCompare windVarReg = new RegCompare(@"^(\d{3})V(\d{3})$");
        readonly RegCompare milesReg = new RegCompare(@"^(M|P)?(?:(\d) )?(?:(\d+)/(\d+)|(\d+))SM$");
        readonly RegCompare metersReg = new RegCompare(@"^(\d{4})(N|NE|E|SE|S|SW|W|NW|NDV)?$");
        readonly RegCompare runwayReg = new RegCompare(@"^R(\d{2})([LRC]?)/(M|P)?(\d{4})(V(M|P)?(\d{4}))?(FT)?/?([UDN]?)$");
        readonly RegCompare weatherReg = new RegCompare(@"^(-|\+)?(VC)?(MI|PR|BC|DR|BL|SH|TS|FZ)?((?:DZ|RA|SN|SG|IC|PL|GR|GS|UP)*)(BR|FG|FU|VA|DU|SA|HZ|PY)?(PO|SQ|FC|SS|DS)?$");
        readonly RegCompare cloudsReg = new RegCompare(@"^(FEW|SCT|BKN|OVC|VV|SKC|CLR|NSC|NCD)(\d{3})?(CB|TCU)?$");
        readonly RegCompare tempReg = new RegCompare(@"^(M?\d{2})/(M?\d{2})?$");
        readonly RegCompare pressureReg = new RegCompare(@"^(A|Q)(\d{4})$");
        readonly RegCompare precipitationReg = new RegCompare(@"^P(\d{4}|////)$");

        /// <summary>
        /// Decodes a report into the fields: station, time, modifiers, wind and its variation,
        /// visibilities, runway visual ranges, weather, clouds, temperature and dew point and
        /// pressure, then the remarks after RMK (station type, hourly precipitation).
        /// </summary>
        public void Parse(string report)
        {
            ClearFields();
            metarStr = Regex.Replace(report.Trim().ToUpperInvariant(), @"\s+", " ");
            string[] tokens = metarStr.Split(' ');
            int i = tokens[0] == "METAR" || tokens[0] == "SPECI" ? 1 : 0;
            icao = tokens[i++];
            for (; i < tokens.Length; i++)
            {
                string token = tokens[i];
                if (token == "RMK")
                {
                    remarks = string.Join(" ", tokens, i + 1, tokens.Length - i - 1);
                    break;
                }
                // A whole number of miles may stand apart from its fraction: "1 1/2SM".
                if (i + 1 < tokens.Length && Regex.IsMatch(token, @"^\d$") && milesReg.Compare(token + " " + tokens[i + 1]))
                    token += " " + tokens[++i];
                // Intensity or vicinity written apart from its weather: "VC FG".
                if ((token == "VC" || token == "-" || token == "+") && i + 1 < tokens.Length && weatherReg.Compare(token + tokens[i + 1]))
                    token += " " + tokens[++i];
                ParseGroup(token);
            }
            foreach (string token in remarks.Split(' '))
            {
                if (token == "AO1" || token == "AO2") type = token;
                else if (precipitationReg.Compare(token))
                {
                    if (token == "P0000") precipitation.Value = Precipitation.Trace;
                    else if (token != "P////") precipitation.SetValue(int.Parse(precipitationReg.groups[1]) / 100.0, (int)SDistance.Units.Inches);
                }
            }
            DerivedParameters();
        }

        void ParseGroup(string token)
        {
            string[] g;
            if (timeReg.Compare(token))
            {
                g = timeReg.groups;
                time.SetValue(int.Parse(g[1]) * 1440 + int.Parse(g[2]) * 60 + int.Parse(g[3]), (int)WxTime.Units.Gmt);
            }
            else if (modReg.Compare(token)) reportMod = (reportMod + " " + token).Trim();
            else if (windReg.Compare(token))
            {
                g = windReg.groups;
                string unit = g[5] == "KT" ? "KNOTS" : g[5] == "MPS" ? "m/s" : "km/h";
                wind.Direction = new WindDir();
                if (g[1] == "VRB") wind.Direction.Special = "VRB";
                else wind.Direction.Degrees = int.Parse(g[1]);
                wind.Speed = new WindSpeed();
                wind.Speed.SetValue(int.Parse(g[2]), unit);
                if (g[4] != "")
                {
                    wind.Gust = new WindSpeed();
                    wind.Gust.SetValue(int.Parse(g[4]), unit);
                }
            }
            else if (windVarReg.Compare(token))
            {
                wind.VarDirBeg = new WindDir { Degrees = int.Parse(windVarReg.groups[1]) };
                wind.VarDirEnd = new WindDir { Degrees = int.Parse(windVarReg.groups[2]) };
            }
            else if (token == "CAVOK" || milesReg.Compare(token) || metersReg.Compare(token))
                ParseVisibility(token);
            else if (runwayReg.Compare(token))
            {
                if (runwayList.Count == MaxRunwayGroup) return;
                g = runwayReg.groups;
                var runway = new Runway { Id = g[1], Approach = g[2], MinTendency = g[3], MaxTendency = g[6], Tendency = g[9] };
                string unit = g[8] == "FT" ? "FT" : "M";
                runway.Length = new LDistance();
                runway.Length.SetValue(int.Parse(g[4]), unit);
                runway.HowTo = g[3] == "M" ? Runway.How.LessThan : g[3] == "P" ? Runway.How.GreaterThan : Runway.How.Exact;
                if (g[5] != "")
                {
                    runway.MinLength = runway.Length;
                    runway.MaxLength = new LDistance();
                    runway.MaxLength.SetValue(int.Parse(g[7]), unit);
                }
                runwayList.Add(runway);
            }
            else if (cloudsReg.Compare(token))
            {
                if (cloudsList.Count == MaxCloudGroup) return;
                g = cloudsReg.groups;
                var clouds = new Clouds { Text = g[1], HowTo = Clouds.How.Exact };
                if (g[2] != "")
                {
                    clouds.Height = new LDistance();
                    clouds.Height.SetValue(int.Parse(g[2]) * 100, "FT");
                }
                if (g[3] != "") clouds.Cumulus = g[3];
                cloudsList.Add(clouds);
            }
            else if (tempReg.Compare(token))
            {
                temperature.SetValue(int.Parse(tempReg.groups[1].Replace('M', '-')), (int)Temperature.Units.Celcius);
                if (tempReg.groups[2] != "") dewpoint.SetValue(int.Parse(tempReg.groups[2].Replace('M', '-')), (int)Temperature.Units.Celcius);
            }
            else if (pressureReg.Compare(token))
            {
                if (pressureReg.groups[1] == "A") pressure.SetValue(int.Parse(pressureReg.groups[2]) / 100.0, (int)Pressure.Units.InchesHg);
                else pressure.SetValue(int.Parse(pressureReg.groups[2]), (int)Pressure.Units.MilliBar);
            }
            else if (weatherReg.Compare(token.Replace(" ", "")) && weatherList.Count < MaxWeatherGroup)
            {
                g = weatherReg.groups;
                weatherList.Add(new Weather { Intensity = g[1], Proximity = g[2], Descriptor = g[3], Precipitation = g[4], Obscuration = g[5], Other = g[6] });
            }
        }

        /// <summary>
        /// Statute miles ("1/2SM", "1 1/2SM" once joined, "P6SM"), metres with an optional
        /// direction ("0800", "4000NE"; 9999 is 10 km or more) or CAVOK (10 km or more).
        /// </summary>
        void ParseVisibility(string token)
        {
            if (visibilityList.Count == MaxVisibilityGroup) return;
            var visibility = new Visibility();
            if (token == "CAVOK" || token == "9999")
            {
                visibility.SetValue(10, (int)LDistance.Units.Kilometer);
                visibility.HowTo = Visibility.How.GreaterThan;
            }
            else if (metersReg.Compare(token)) visibility.SetValue(int.Parse(metersReg.groups[1]), (int)LDistance.Units.Meter);
            else
            {
                milesReg.Compare(token);
                string[] g = milesReg.groups;
                double miles = g[5] != "" ? int.Parse(g[5]) : (g[2] != "" ? int.Parse(g[2]) : 0) + double.Parse(g[3]) / int.Parse(g[4]);
                visibility.SetValue(miles, (int)LDistance.Units.Mile);
                visibility.HowTo = g[1] == "M" ? Visibility.How.LessThan : g[1] == "P" ? Visibility.How.GreaterThan : Visibility.How.Exact;
            }
            visibilityList.Add(visibility);
        }

        /// <summary>
        /// Relative humidity from the temperature and dew point (Magnus formula), and the flight
        /// category from the lowest broken, overcast or vertical visibility ceiling and the first
        /// visibility as the notes.
        /// </summary>
        void DerivedParameters()
        {
            if (temperature.IsPopulated && dewpoint.IsPopulated)
            {
                double t = temperature.Value - 273.15, td = dewpoint.Value - 273.15;
                humidity.Value = 100 * Math.Exp(17.625 * td / (243.04 + td) - 17.625 * t / (243.04 + t));
            }
            double ceilingFeet = double.MaxValue;
            foreach (Clouds clouds in cloudsList)
                if (clouds.Height != null && Regex.IsMatch(clouds.TextandUnit, "^(BKN|OVC|VV)"))
                    ceilingFeet = Math.Min(ceilingFeet, Metric.MtoF.To(clouds.Height.Value));
            double miles = visibilityList.Count > 0 ? Metric.MtoMile.To(visibilityList[0].Value) : double.MaxValue;
            if (ceilingFeet == double.MaxValue && visibilityList.Count == 0) return;
            notes = ceilingFeet < 500 || miles < 1 ? "LIFR" : ceilingFeet < 1000 || miles < 3 ? "IFR" : ceilingFeet <= 3000 || miles <= 5 ? "MVFR" : "VFR";
        }
    }

}
