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
        }

        #endregion Fields Â»

        #region Properties

        /// <summary>
        /// Gets the current advisory callout.
        /// </summary>
        /// <value>The advisory callout.</value>
        public GPWSAdvisoryCallouts AdvisoryCallout { get; private set; }

        #endregion Properties Â»

        #region Methods

        /// <summary>
        /// Called every frame; AdvisoryCallout holds the current callout.
        /// </summary>
        public override void Update(float dt)
        {
        }

        #endregion Methods Â»

    }
}
