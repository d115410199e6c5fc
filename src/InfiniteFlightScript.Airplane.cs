/*
 * Adds a helper that starts an autopilot action which, when it transitions, switches the autopilot
 * off if it is on and then removes itself.
 */
using Alvatec.Scripting;
using Alvatec.Simulation.Scenery;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RunwayEngine.Chat;
using RunwayEngine.Chat.Services;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Analytics.Clients;

namespace Alvatec.InfiniteRunway
{
	public abstract partial class InfiniteFlightScript : Script
	{
		protected void DisableAutopilot()
		{
			// Declared before it is assigned so the delegate can capture the action and remove it
			// after running.
			ScriptAction a = null;

			a = InfiniteRunwayGame.StartAction<AutopilotAction>(Compose.Transiting(1, delegate
				{
					if (Autopilot.System.Enabled)
						Autopilot.System.Enabled = false;
					RemoveAction(a);
				}));
		}
	}
}
