// The weather area of the game server stand-in: each live session's weather settings (a global
// override report for every station, or one report per station), kept in memory and set by
// POST live/<session>/weather/settings ({GlobalOverride, WeatherStations: [{ICAO, Metar}]}), and
// the reports of the stations a program of the session asks for (POST live/<session>/weather with
// {Stations: [ICAO, ...]}): [{ICAO, Metar}], the stations without a report left out.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Weather : Area
    {
        /// <summary>The weather settings of each session, by its ID.</summary>
        public readonly Dictionary<string, JToken> Settings = new Dictionary<string, JToken>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "live/{session}/weather/settings", call => { Settings[Session(call)] = call.Body; return null; });
            routes.Add("POST", "live/{session}/weather", Reports);
        }

        string Session(Call call)
        {
            string id = call.Parts["session"];
            if (!Server.Area<Live>().Sessions.Any(s => s.Id == id))
                throw new HttpError(404, "No such session");
            return id;
        }

        object Reports(Call call)
        {
            JToken settings;
            if (!Settings.TryGetValue(Session(call), out settings))
                return new object[0];
            var stations = (settings["WeatherStations"] as JArray ?? new JArray()).ToDictionary(s => (string)s["ICAO"], s => (string)s["Metar"]);
            string global = (string)settings["GlobalOverride"];
            return call.Body["Stations"].Select(s => (string)s)
                .Select(icao => new { ICAO = icao, Metar = global ?? (stations.ContainsKey(icao) ? stations[icao] : null) })
                .Where(r => r.Metar != null);
        }
    }
}
