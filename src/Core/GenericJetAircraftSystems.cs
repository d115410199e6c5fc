using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Alvatec.Framework;
using BEPUphysics;
using BEPUphysics.Collidables.MobileCollidables;
using InfiniteFlight.DataTypes;
using ProtoBuf;
using InfiniteFlight;
using BEPUphysics.CollisionTests;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines the systems of a generic jet aircraft.
	/// </summary>
	public class GenericJetAircraftSystems : GenericAircraftSystems
	{

        /// <summary>
        /// The GPWS.
        /// </summary>
        private GPWS gpws;

        /// <summary>
        /// The cabin warnnings.
        /// </summary>
        private CabinWarnings cabinWarnings;

        /// <summary>
        /// Sets the GPWS.
        /// </summary>
        /// <value>
        /// The GPWS.
        /// </value>
        public GPWS GPWS
        {
            get { return gpws; } set { gpws = value; }
        }

        /// <summary>
        /// Sets the cabin warnings.
        /// </summary>
        /// <value>
        /// The cabin warnings.
        /// </value>
        public CabinWarnings CabinWarnings
        {
            get { return cabinWarnings; } set { cabinWarnings = value; }
        }

        /// <summary>
        /// Called when variable values have been updated for the new simulation cycle over all aircraft systems.
        /// </summary>
        /// <param name="dt"></param>
        public override void UpdateVariable(float dt)
        {
            base.UpdateVariable(dt);
        }

        public GenericJetAircraftSystems(AircraftConfiguration configuration, IUserAircraft aircraft)
            : base(configuration, aircraft)
        {
            gpws = new GPWS(this);
            cabinWarnings = new CabinWarnings(this);
            _masterSwitch.AddPoweredSubSystem(gpws);
            _masterSwitch.AddPoweredSubSystem(cabinWarnings);
        }
	}
}
