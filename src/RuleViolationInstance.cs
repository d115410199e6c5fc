using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// One occurrence of an ATC rule being broken, with a multiplier that scales how much it
	/// counts.
	/// </summary>
	public class RuleViolationInstance
	{
		private ATCRule rule;
		private float multiplier;
	}
}
