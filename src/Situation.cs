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
