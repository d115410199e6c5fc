// The controllers' part of the live area of the game server stand-in: the ATC facilities open in
// the sessions' worlds, each a program joined with a controller's role at an airport.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Atc : Area
    {
        public override void Register(Routes routes)
        {
            routes.Add("POST", "v1/atc/facilities", call => Server.Area<Live>().Sessions.SelectMany(s => s.Members.Values)
                .Where(m => m.Entity["Facility"] != null && m.Entity["Facility"].Type != JTokenType.Null)
                .Select(m => new { FrequencyID = m.Entity["FrequencyID"], UserName = m.Entity["DisplayName"], Name = m.Entity["CallSign"], Type = m.Entity["Facility"], Latitude = m.Entity["Latitude"], Longitude = m.Entity["Longitude"] }));
        }
    }
}
