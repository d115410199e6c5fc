#region Using directives

#endregion

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// The ground proximity warning system warns pilots when the aircraft operates close to terrain.
    /// </summary>

    public class GPWS : ElectricalPoweredSubSystem
    {
        #region Fields

        /// <summary>
        /// The altitudes that trigger advisory callouts. currentIndex and lastAltitude track
        /// progress between updates.
        /// </summary>
        float[] advisoryCalloutAltitudes;
        
        int currentIndex;
        
        float lastAltitude;

        public GPWS(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
            advisoryCalloutAltitudes = new float[] { 2500, 1000, 500, 200, 100, 50, 40, 30, 20, 10 };
            ElectricalLoad = 20;
        }

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the current advisory callout.
        /// </summary>
        /// <value>The advisory callout.</value>
        public GPWSAdvisoryCallouts AdvisoryCallout { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Called every frame; AdvisoryCallout holds the current callout.
        /// </summary>
        public override void Update(float dt)
        {
            base.Update(dt);
            float altitude = AircraftSystems.Aircraft.State.AltitudeAGL * 3.28084f;
            AdvisoryCallout = GPWSAdvisoryCallouts.None;
            // currentIndex is the next callout due. Descending through it calls it once; only a
            // climb 100 ft above a callout makes it due again.
            while (currentIndex > 0 && altitude > advisoryCalloutAltitudes[currentIndex - 1] + 100)
                currentIndex--;
            for (; currentIndex < advisoryCalloutAltitudes.Length && altitude <= advisoryCalloutAltitudes[currentIndex]; currentIndex++)
                if (IsOn && lastAltitude > advisoryCalloutAltitudes[currentIndex])
                    AdvisoryCallout = (GPWSAdvisoryCallouts)(int)advisoryCalloutAltitudes[currentIndex];
            lastAltitude = altitude;
            if (AdvisoryCallout != GPWSAdvisoryCallouts.None && InfiniteRunwayGame.Instance != null)
                InfiniteRunwayGame.Instance.DisplayTemporaryMessage(((int)AdvisoryCallout).ToString());
        }

        #endregion Methods

    }
}
