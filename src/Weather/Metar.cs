using System.Collections.Generic;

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

        void DerivedParameters()
        {
        }
    }

}
