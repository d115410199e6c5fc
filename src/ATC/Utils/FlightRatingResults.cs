namespace Alvatec.InfiniteRunway.ATC.Utils
{
    /// <summary>
    /// The rating of a flight, sent to the server after it.
    /// </summary>
    public class FlightRatingResults
    {
    }
}
