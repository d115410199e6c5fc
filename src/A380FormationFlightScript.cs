namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The airliner formation's leg length, which the Cessna formation borrows.
    /// </summary>
    public class A380FormationFlightScript : FormationFlightScript
    {
        /// <summary>
        /// A leg ends this near (meters) its waypoint.
        /// </summary>
        public const float SectionMaxDistance = 3000;
    }
}
