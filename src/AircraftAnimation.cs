using Alvatec.Graphics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Links an aircraft animation bundle to the definitions it comes from.
	/// </summary>
	public class AircraftAnimation
	{
		private AnimationDefinitions definition;

		public AnimationBundle Animation { set {} }
		
		public AnimationDefinitions Definition { set {} }		
		
		public AircraftAnimation() { }	
	}
}
