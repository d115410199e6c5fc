using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using InfiniteFlight.DataTypes;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Input;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines the COM radio sub system.
	/// </summary>
	internal class COMRadio : ElectricalPoweredSubSystem
	{
        /// <summary>
        /// The atc ambiance sound volume.
        /// </summary>
        protected static float atcAmbianceSoundVolume;

        /// <summary>
        /// The rand.
        /// </summary>
        private Random rand;

        /// <summary>
        /// The time.
        /// </summary>
        private float time;

        /// <summary>
        /// The next time.
        /// </summary>
        private float nextTime;

        /// <summary>
        /// The sound index.
        /// </summary>
        private int soundIndex;

        /// <summary>
        /// The number of ATC ambience recordings the radio picks from.
        /// </summary>
        private const int SoundCount = 4;

        public COMRadio(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
            ElectricalLoad = 30;
            rand = new Random();
            atcAmbianceSoundVolume = 0.5f;
        }

        /// <summary>
        /// The ambience recording playing now, -1 while the radio is silent.
        /// </summary>
        public int SoundIndex { get { return IsOn ? soundIndex : -1; } }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            rand = null;
        }

        /// <summary>
        /// Called when the systems power state is on.
        /// </summary>
        public override void OnPowerOn()
        {
            nextTime = time;
        }

        /// <summary>
        /// Updates the state of the sub system.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {
            base.Update(dt);
            if (!IsOn) return;
            time += dt;
            if (time < nextTime) return;
            // The next stretch of ATC chatter comes after 10 to 30 seconds.
            soundIndex = rand.Next(SoundCount);
            nextTime = time + 10 + (float)rand.NextDouble() * 20;
        }
	}
}
