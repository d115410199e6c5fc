namespace Alvatec.InfiniteRunway.ATC.Utils
{
    /// <summary>
    /// The rating of a flight as the flight analyzer works it out: the reputation it earns, its
    /// violations and the ratios that the penalty of those violations and the bonus of smooth
    /// landings give, with the landings and the highest g.
    /// </summary>
    public class FlightRatingResults
    {
        public double Value { get; set; }

        public int ViolationCount { get; set; }

        public float PenaltyRatio { get; set; }

        public float BonusRatio { get; set; }

        public float FinalRatio { get; set; }

        public int LandingCount { get; set; }

        public float MaxG { get; set; }

        public float FlightTime { get; set; }
    }
}
