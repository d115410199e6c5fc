using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shared flight controls page with throttle, spoilers, gear, flaps and autopilot.
    /// </summary>
    public class FlightControlsPageBase : HUDPageBase
    {
        protected ThrottleSlider throttleSlider;

        protected JogControl spoilersButton;
        protected CheckBox landingGearButton;
        protected Button autopilotButton;
        protected Button nextSubCameraButton;
        protected JogControl flapsSlider;
        protected ControlSurface flapSurface;
        protected Canvas controlsPanel;

        private StringBuilder cache;

        /// <summary>
        /// Last throttle position seen, so the slider and engine are only synced when it actually
        /// changes.
        /// </summary>
        private double lastThrottlePos;

        /// <summary>
        /// Controls whose opacity follows touches on the screen.
        /// </summary>
        private IEnumerable<UIControl> buttons;

        private IAircraftEngine firstEngine;

        public FlightControlsPageBase(string page)
        {
        }

        /// <summary>
        /// The buttons' text changes with replay playback state.
        /// </summary>
        private void ReplayManager_PlaybackStateChanged(object sender, EventArgs e)
        {
        }
        
        private void UpdateButtonsText()
		{
		}

		public override void Dispose()
		{
		}

		private void throttleSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
        {
        }

        private void UpdateSpoilerButton()
        {
        }

		public override void Update(float p)
		{
		}

		public override void NavigatedTo()
		{
		}

		/// <summary>
		/// Global finger events drive UpdateControlsOpacity so the controls react to touches
		/// anywhere on screen.
		/// </summary>
		private void UIManager_FingerPressed(object sender, TouchActionEventArgs e)
		{
		}

		private void UIManager_FingerMoved(object sender, TouchActionEventArgs e)
		{
		}

		private void UIManager_FingerReleased(object sender, TouchActionEventArgs e)
		{
		}

		private void UpdateControlsOpacity(TouchActionEventArgs e)
		{
		}
	}
}
