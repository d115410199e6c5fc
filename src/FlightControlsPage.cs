using System;

using Microsoft.Xna.Framework;

using Alvatec.InfiniteRunway.Core;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Flight controls page that adds rudder, brakes, approach mode and trim to the shared
	/// controls.
	/// </summary>
	public class FlightControlsPage : FlightControlsPageBase
	{
		private RudderSlider rudderSlider;

		private CheckBox brakesButton;

		private CheckBox apprCheckbox;

		private TrimControl trimButton;

		ControlSurface trimControlSurface;

		public FlightControlsPage(string page)
			: base(page)
		{
		}

		public override void Update(float p)
		{
        }

		/// <summary>
		/// Static handlers take the sender and its arguments only and cannot use page instance
		/// state.
		/// </summary>
		private static void t_SliderPositionChanged(object sender, SliderPositionChangedEventArgs args)
		{
        }

		private void t_ValueChanged(object sender, EventArgs e)
        {
        }

        private static void TrimButton_PopoutDismissed(object param0, EventArgs param1)
        {
        }

        private static void Button1_PopoutDismissed(object param0, EventArgs param1)
        {
        }
    }
}
