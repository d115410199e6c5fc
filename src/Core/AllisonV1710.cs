using Microsoft.Xna.Framework;
using Alvatec.Framework;
using ProtoBuf;
using InfiniteFlight.DataTypes;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines the Allison V-1710 piston engine.
	/// </summary>
	internal class AllisonV1710 : PistonEngine
	{
        /// <summary>
        /// Up to this pressure altitude (m) the turbo-supercharger keeps the sea level power.
        /// </summary>
        private const float CriticalAltitude = 7600;

        public AllisonV1710(IAircraftSystems aircraftSystems, EngineDefinition definition)
            : base(aircraftSystems, definition)
        {
            MaxRPM = 3000;
            IdleRPM = 600;
            washRadiusSquared = 1.75f * 1.75f;
        }

        /// <summary>
        /// Updates the state of the sub system.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
            var aircraft = AircraftSystems.Aircraft;
            efficiencyFactor = aircraft.State.AltitudeMSL < CriticalAltitude ? 1 / aircraft.Atmosphere.HorsePower : 1;
            base.Update(dt);
        }
	}
}
