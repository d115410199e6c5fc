/*
 * Pairs an ATCRule with a float multiplier, both set once in the constructor and then only read
 * through properties.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway
{
	public class RuleViolationInstance
	{
		private ATCRule rule;
		private float multiplier;

		public RuleViolationInstance(ATCRule rule, float multiplier)
		{
			this.rule = rule;
			this.multiplier = multiplier;
		}

		public ATCRule Rule { get { return rule; } }

		public float Multiplier { get { return multiplier; } }
	}
}
