using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Smaller map built on MapControl with its own touch and button placement.
	/// </summary>
	public class MiniMapControl : MapControl
	{
		public MiniMapControl ()
		{

		}

		protected override void OnBoundsChanged()
		{
		}

		internal override void OnFingerPressed(TouchActionEventArgs e)
		{
		}
		
		internal override void OnFingerReleased(TouchActionEventArgs e)
		{
		}

		public override void UpdateButtonPosition ()
		{
		}

	}

}
