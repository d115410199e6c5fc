namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// Whether the session offers ATC jobs to the pilot, and whether one is under way.
    /// </summary>
    public enum JobState
    {
        Unavailable,
        Available,
        Running,
    }

    /// <summary>
    /// What a cloud notification tells the user about.
    /// </summary>
    public enum CloudMessageType
    {
        PurchaseGameItem,
        PurchaseGameItemFailed,
    }

    /// <summary>
    /// The reply codes of subscription/register: 0 registered, 1 restored, 2 APNs error.
    /// </summary>
    public enum PurchaseRegistrationResponseCode
    {
        Registered,
        RestoredPurchases,
        APNsError,
        Failed,
    }

    public enum RankingType
    {
        Elites,
        Experience,
        Time,
        Takeoffs,
        FuelConsumption,
        Landings,
        LandingRating,
        CrashesPerFlightTime,
    }

    public enum SessionType
    {
    }

    public enum SessionProtocol
    {
    }

    /// <summary>
    /// The state the service reports for one of its systems: whether it is up (not down for
    /// maintenance), why not, and the oldest version of the program it still serves.
    /// </summary>
    public class SystemState
    {
        public bool IsAvailable { get; set; }
        public string Message { get; set; }
        public string MinVersion { get; set; }
    }

    /// <summary>
    /// A flight plan the user filed.
    /// </summary>
    public class FlightPlanInfo
    {
    }
}
