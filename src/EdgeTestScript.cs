/*
 * Minimal script that reports a null start situation and does nothing when started, so it supplies
 * no position and starts no actions.
 */
using Alvatec.Scripting;
using Microsoft.Xna.Framework;
using RunwayEngine.Chat.Services;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	internal class EdgeTestScript : InfiniteFlightScript
	{
        protected SituationStartLocation runway;
        public override SituationStartLocation Situation
		{
			get { return null; }
		}

		public EdgeTestScript()
		{
		}

		public override void Start()
		{
		}
	}
}
