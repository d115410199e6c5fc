/*
 * Pairs an animation definition with the playable bundle built from it; assigning Definition
 * rebuilds Animation from the definition's nodes and time multiplier.
 */
using Alvatec.Graphics;

namespace Alvatec.InfiniteRunway
{
	public class AircraftAnimation
	{
		private AnimationDefinitions definition;

		public AnimationBundle Animation { get; set; }
		
		public AnimationDefinitions Definition
		{
			get { return definition; }
			set
			{
				definition = value;
				Animation = new AnimationBundle(value.Nodes, value.TimeMultiplier);
			}
		}
		
		public AircraftAnimation() { }	
	}
}
