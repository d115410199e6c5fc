using Microsoft.Xna.Framework;
using Alvatec.Framework;
using ProtoBuf;
using InfiniteFlight.DataTypes;
using InfiniteFlight.Extensions;
using InfiniteFlight.Enums;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines the Allison V-1710 piston engine.
	/// </summary>
	internal class AllisonV1710 : PistonEngine
	{
        /// <summary>
        /// Updates the state of the sub system.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public override void Update(float dt)
        {

        }
	}
}
