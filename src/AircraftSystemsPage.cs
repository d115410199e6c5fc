using Microsoft.Xna.Framework;
using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Page with light switches, pushback and rudder control.
	/// </summary>
	class AircraftSystemsPage : HUDPageBase
	{
		private Button pushbackButton;
		private Slider rudderSlider;

		/// <summary>
		/// Whether pushback and the no-smoking sign exist on the current aircraft.
		/// </summary>
		bool pushbackAvailable;
		bool noSmokingSignAvailable;

		public AircraftSystemsPage()
		{
		}

		private void checkbox_ButtonClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Pushback start and stop events keep the pushback button in step with the pushback
		/// system.
		/// </summary>
		private void PushbackSystem_PushbackStopped(object sender, EventArgs e)
		{
		}

		private void PushbackSystem_PushbackStarted(object sender, EventArgs e)
		{
		}

		public override void Render(RenderingContext context)
		{
		}

		private Button navLightCheckbox;
		private Button strobesLightCheckbox;
		private Button landingLightCheckbox;
		private Button beaconLightCheckbox;

		public override void Dispose()
		{
		}
	}
}
