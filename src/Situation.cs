using Alvatec.InfiniteRunway.Cloud;
using Newtonsoft.Json;

namespace Alvatec.Framework
{
    /// <summary>
    /// The flight to set up: the aircraft (its place in the aircraft list) and livery, the time of
    /// day (negative: the live UTC time, else a time preset), and the flight conditions. It is kept
    /// as JSON between runs.
    /// </summary>
    public class Situation
    {
        public int AircraftId { get; set; }
        public System.Guid LiveryId { get; set; }
        public int TimeId { get; set; } = -1;
        public int FlightConditionsId { get; set; }

        /// <summary>
        /// Where the flight starts: latitude and longitude in degrees, the height above the ground
        /// in meters (0 is on the runway), the heading in degrees and the speed in m/s.
        /// </summary>
        public double StartLatitude { get; set; } = 37.6136;
        public double StartLongitude { get; set; } = -122.3573;
        public float StartAltitude { get; set; }
        public float StartHeading { get; set; } = 298;
        public float StartSpeed { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Where the pages of the setup menu find the situation being set up: the one kept on this
    /// device, or a new one.
    /// </summary>
    public static class Langulus
    {
        public static Situation GetSituationForEdit()
        {
            string kept = LocalSettings.Instance.SharedSituation;
            return kept == null ? new Situation() : JsonConvert.DeserializeObject<Situation>(kept);
        }
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The weather presets a flight can be set up with.
    /// </summary>
    public enum FlightConditionsType
    {
        Clear,
        Windy,
        Turbulent,
        Foggy,
        Stormy,
    }
}
