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
		/// <summary>
		/// Centred on the aircraft at a wider scale, without the fixes.
		/// </summary>
		public MiniMapControl ()
		{
			Settings = new MapSettings { ShowNavaids = true };
			SetTransform(Center, 2);
		}

		protected override void OnBoundsChanged()
		{
			base.OnBoundsChanged();
			UpdateButtonPosition();
		}

		/// <summary>
		/// The minimap is not dragged: it stays on the aircraft.
		/// </summary>
		internal override void OnFingerPressed(TouchActionEventArgs e)
		{
		}

		/// <summary>
		/// A tap steps the scale up, and from the largest back to the first.
		/// </summary>
		internal override void OnFingerReleased(TouchActionEventArgs e)
		{
			SetTransform(Center, Scale >= 8 ? 2 : Scale * 2);
		}

		/// <summary>
		/// The minimap lays no buttons over itself.
		/// </summary>
		public override void UpdateButtonPosition ()
		{
		}

	}

}
