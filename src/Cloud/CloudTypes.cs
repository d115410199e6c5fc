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
    /// The state the service reports for one of its systems.
    /// </summary>
    public class SystemState
    {
    }

    /// <summary>
    /// A flight plan the user filed.
    /// </summary>
    public class FlightPlanInfo
    {
    }
}
