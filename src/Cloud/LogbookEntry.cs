/*
 * Plain record of a logbook entry with no logic: day, night and total time as doubles, origin and
 * destination airports, landing and crash counts, and the owning user id.
 */
using System;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway.Cloud
{
    public class LogbookEntry
    {
        public string Id { set; get; }
        public DateTime Date { set; get; }
        public Guid AircraftID { set; get; }
        public Double DayTime { set; get; }
        public Double NightTime { set; get; }
        public Double TotalTime { set; get; }
        public String OriginAirport { set; get; }
        public String DestinationAirport { set; get; }
        public int LandingCount { set; get; }
        public int CrashCount { set; get; }
        public string UserID { set; get; }
    }
}
