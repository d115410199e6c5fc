using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Alvatec.Framework;
using BEPUphysics;
using BEPUphysics.BroadPhaseEntries.MobileCollidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionRules;
using InfiniteFlight.DataTypes;
using ProtoBuf;
using BEPUphysics.Settings;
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
            set { }
        }

        /// <summary>
        /// Sets the cabin warnings.
        /// </summary>
        /// <value>
        /// The cabin warnings.
        /// </value>
        public CabinWarnings CabinWarnings
        {
            set { }
        }

        /// <summary>
        /// Called when variable values have been updated for the new simulation cycle over all aircraft systems.
        /// </summary>
        /// <param name="dt"></param>
        public override void UpdateVariable(float dt)
        {

        }
	}
}
