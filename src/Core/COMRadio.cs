using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using InfiniteFlight.DataTypes;
using InfiniteFlight.DataTypes.Settings;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Input;
using Resource = InfiniteFlight.DataTypes.Resource;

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
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {

        }

        /// <summary>
        /// Called when the systems power state is on.
        /// </summary>
        public override void OnPowerOn()
        {

        }

        /// <summary>
        /// Updates the state of the sub system.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {

        }
	}
}
