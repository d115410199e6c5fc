namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A power provider with a capacity in amp-hours and a remaining charge kept as a percentage.
    /// </summary>
    public class Battery : PowerProviderSubSystem, IBattery
    {
        public Battery(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Battery
        #region Properties

        /// <summary>
        /// Remaining charge is kept both as an absolute value and as a percentage of AmpsHr.
        /// </summary>
        private float _remaining;
        private float _ampsHr;
        private float _percentageRemaining;

        public float AmpsHr
        {
			set { }
        }

        public float PercentageRemaining
        {
			set { }
        }
        #endregion
        #endregion

        public override void Update(float dt)
        {
        }
    }
}
