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
			get { return _ampsHr; } set { _ampsHr = _remaining = value; }
        }

        public float PercentageRemaining
        {
			get { return _percentageRemaining; } set { _percentageRemaining = value; }
        }
        #endregion
        #endregion

        /// <summary>
        /// The battery gives its charge for the current drawn (and takes back, up to full, what an
        /// alternator gives), and is on while any is left.
        /// </summary>
        public override void Update(float dt)
        {
            _remaining = System.Math.Min(_ampsHr, System.Math.Max(0, _remaining - Amps * dt / 3600));
            _percentageRemaining = _ampsHr > 0 ? _remaining / _ampsHr * 100 : 0;
            IsOn = _remaining > 0;
            base.Update(dt);
        }
    }
}
