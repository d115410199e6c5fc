using System;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// How a flight ended.
    /// </summary>
    public enum FlightCondition
    {
        Landed,
        Airborne,
    }

    /// <summary>
    /// What the details of a flight show: its airline and number, its airports, its times in UTC
    /// (HH:mm), where it started, the aircraft, its gate, group, call sign and transponder codes,
    /// how long it lasted and how it ended. A flight of the logbook has no airline, gate or
    /// transponder: those stay empty.
    /// </summary>
    public class FlightData
    {
        public string AirlineCode = "";
        public string FlightNumber = "";
        public string FlightSuffix = "";
        public string DepartingAirport = "";
        public string DestinationAirport = "";
        public string StartEngineTimeZulu = "";
        public string DepartureGateTimeZulu = "";
        public string TakeoffTimeZulu = "";
        public string LandingTimeZulu = "";
        public string ShutDownEngineTimeZulu = "";
        public string ArrivalGateTimeZulu = "";
        public Coordinate StartingLocation;
        public string AircraftModel = "";
        public string DepartureGate = "";
        public string Group = "";
        public int FlightTimeSeconds;
        public FlightCondition Condition;
        public string CallSign = "";
        public string TransponderCodes = "";

        public FlightData()
        {
        }

        /// <summary>
        /// A flight of the logbook: it starts with the engines running, and ends where it was when
        /// it ended.
        /// </summary>
        public FlightData(LogBookEntry entry)
        {
            DateTime end = entry.Date.AddSeconds(entry.TimeSeconds);
            DepartingAirport = entry.DepartingAirport;
            DestinationAirport = entry.DestinationAirport;
            StartEngineTimeZulu = TakeoffTimeZulu = entry.Date.ToString("HH:mm");
            ShutDownEngineTimeZulu = end.ToString("HH:mm");
            Condition = entry.Landings > 0 ? FlightCondition.Landed : FlightCondition.Airborne;
            LandingTimeZulu = Condition == FlightCondition.Landed ? end.ToString("HH:mm") : "";
            StartingLocation = new Coordinate(entry.StartLatitude, entry.StartLongitude);
            AircraftModel = entry.AircraftModel;
            FlightTimeSeconds = (int)entry.TimeSeconds;
        }
    }
}
