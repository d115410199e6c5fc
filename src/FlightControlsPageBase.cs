using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shared flight controls page with throttle, spoilers, gear, flaps and autopilot.
    /// </summary>
    public class FlightControlsPageBase : HUDPageBase
    {
        protected Slider throttleSlider;
        protected TextBlock throttleTextBlock;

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

        /// <summary>
        /// The controls fade to FadedOpacity after IdleTime seconds without a touch.
        /// </summary>
        private const float IdleTime = 5f, FadedOpacity = 0.35f;
        private float controlsOpacity = 1f, idleTime;

        protected UserAircraft aircraft;
        protected CommandsManager commands;

        /// <summary>
        /// The controls lie over a panning area that takes the touches on the view: flaps, gear and
        /// spoilers in the panel at the left, the cameras, the fuel and the glide slope at the
        /// right, the throttle at the bottom.
        /// </summary>
        public FlightControlsPageBase(string page)
        {
            Name = page;
            cache = new StringBuilder();
            ColumnDefinitions.Add(new ColumnDefinition(150f, 0f));
            ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            ColumnDefinitions.Add(new ColumnDefinition(150f, 0f));
            for (int row = 0; row < 5; row++)
                RowDefinitions.Add(new RowDefinition(70f, 0f));
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            RowDefinitions.Add(new RowDefinition(70f, 0f));
            AddChild(0, 0, 4, 7, new JoystickPanningArea { Name = "joystick" });

            controlsPanel = new Canvas();
            controlsPanel.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            for (int row = 0; row < 5; row++)
                controlsPanel.RowDefinitions.Add(new RowDefinition(70f, 0f));
            AddChild(0, 0, 1, 5, controlsPanel);

            flapsSlider = new JogControl { Margin = new Margin(8, 8), PopoutAlignment = Alignment.Right };
            flapsSlider.ItemChanged += flapsSlider_ItemChanged;
            controlsPanel.AddChild(0, 0, flapsSlider);
            landingGearButton = new CheckBox { Text = Strings.Gear, Margin = new Margin(8, 8) };
            landingGearButton.ButtonClicked += (sender, e) => commands.LandingGear.Execute();
            controlsPanel.AddChild(0, 1, landingGearButton);
            spoilersButton = new JogControl { Margin = new Margin(8, 8), PopoutAlignment = Alignment.Right };
            foreach (SpoilerCommandState state in Enum.GetValues(typeof(SpoilerCommandState)))
                spoilersButton.AddItem(Strings.Get("Spoilers" + state));
            spoilersButton.ItemChanged += (sender, e) => aircraft.State.SpoilersCommandState = (SpoilerCommandState)spoilersButton.Selected;
            controlsPanel.AddChild(0, 2, spoilersButton);

            nextSubCameraButton = new Button(Strings.BtnNextCamera, false) { Margin = new Margin(8, 8) };
            nextSubCameraButton.ButtonClicked += (sender, e) => InfiniteRunwayCore.Instance.NextCamera();
            AddChild(3, 0, nextSubCameraButton);
            AddChild(3, 1, new CameraSwitcher { Margin = new Margin(8, 8) });
            AddChild(3, 2, new FuelIndicator { Margin = new Margin(8, 8) });
            autopilotButton = new Button(Strings.BtnAutopilot, false) { Margin = new Margin(8, 8), Width = 150, HorizontalAlignment = HorizontalAlignment.Right };
            AddChild(2, 0, autopilotButton);
            AddChild(3, 3, 1, 3, new GlideSlopeIndicator { Width = 24, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Margin(8, 8) });

            throttleTextBlock = new TextBlock { Margin = new Margin(8, 8), TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            AddChild(0, 6, throttleTextBlock);
            throttleSlider = new Slider { Margin = new Margin(8, 8), Name = "throttleSlider" };
            throttleSlider.SetTicks(100, 0, 1);
            throttleSlider.SliderPositionChanged += throttleSlider_SliderPositionChanged;
            throttleSlider.FingerReleased += throttleSlider_FingerReleased;
            AddChild(1, 6, throttleSlider);
            buttons = new UIControl[] { controlsPanel, nextSubCameraButton, throttleTextBlock, throttleSlider, autopilotButton };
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
			UIManager.Instance.FingerPressed -= UIManager_FingerPressed;
			UIManager.Instance.FingerMoved -= UIManager_FingerMoved;
			UIManager.Instance.FingerReleased -= UIManager_FingerReleased;
			base.Dispose();
		}

		/// <summary>
		/// The slider holds the throttle while a finger moves it.
		/// </summary>
		private void throttleSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
        {
            InfiniteRunwayCore.Instance.FlightCommands.ThrottleAxis.OverrideValue = (float)throttleSlider.Value;
        }

		/// <summary>
		/// Let go, the throttle stays where the slider left it, and the keys or a joystick move it
		/// on from there.
		/// </summary>
		private void throttleSlider_FingerReleased(object sender, EventArgs e)
		{
			var axis = InfiniteRunwayCore.Instance.FlightCommands.ThrottleAxis;
			axis.AdditionalValue = (float)throttleSlider.Value - axis.AxisValue;
			axis.Override = false;
		}

		/// <summary>
		/// A flaps setting picked on the jog goes to the aircraft a notch at a time, through the
		/// flaps commands.
		/// </summary>
		private void flapsSlider_ItemChanged(object sender, JogControlItemChangedEventArgs e)
		{
			for (int index = aircraft.FlapsIndex; index < flapsSlider.Selected; index++)
				commands.FlapsDown.Execute();
			for (int index = aircraft.FlapsIndex; index > flapsSlider.Selected; index--)
				commands.FlapsUp.Execute();
		}

        private void UpdateSpoilerButton()
        {
            spoilersButton.Selected = (int)aircraft.State.SpoilersCommandState;
        }

		/// <summary>
		/// The controls follow the aircraft (the keys and a joystick move it too), and fade while
		/// nothing touches the screen.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			if (aircraft == null)
				return;
			if (firstEngine != null && firstEngine.ThrottleLeverPosition != lastThrottlePos)
			{
				lastThrottlePos = firstEngine.ThrottleLeverPosition;
				throttleSlider.Value = lastThrottlePos;
			}
			throttleTextBlock.Text = string.Format(Strings.ThrottleFormat, lastThrottlePos * 100);
			flapsSlider.Selected = aircraft.FlapsIndex;
			cache.Clear().Append(Strings.Flaps).Append(' ').Append((int)Math.Round(flapSurface != null ? flapSurface.AileronAngle : aircraft.FlapsAngle)).Append('\u00B0');
			flapsSlider.HeaderText = cache.ToString();
			landingGearButton.Checked = aircraft.GearState == GearState.Down;
			UpdateSpoilerButton();

			idleTime += p;
			float target = idleTime > IdleTime ? FadedOpacity : 1f;
			controlsOpacity += MathHelper.Clamp(target - controlsOpacity, -p, p * 4);
		}

		public override void Render(RenderingContext context)
		{
			context.Opacity = controlsOpacity;
			base.Render(context);
			context.Opacity = 1f;
		}

		/// <summary>
		/// Shown once the flight is loaded: the controls take the aircraft's engines, flaps settings,
		/// gear and spoilers.
		/// </summary>
		public override void NavigatedTo()
		{
			base.NavigatedTo();
			aircraft = InfiniteRunwayCore.Instance.Aircraft;
			commands = InputService.Instance.CommandsManager;
			var engines = aircraft.Systems.Engines;
			firstEngine = engines.Length > 0 ? engines[0] : null;
			lastThrottlePos = -1;
			flapSurface = aircraft.ControlSurfaceManager.GetControlSurface(eSections.Flaps);
			flapsSlider.ClearItems();
			foreach (var flaps in aircraft.Configuration.FlapsConfiguration ?? new FlapsConfiguration[0])
				flapsSlider.AddItem(flaps.Name);
			landingGearButton.IsVisible = aircraft.Configuration.HasRetractibleGear;
			spoilersButton.IsVisible = aircraft.Configuration.SpoilerType != SpoilerType.None;
			autopilotButton.IsVisible = aircraft.Configuration.HasAutopilot;
			AddChild(1, 0, 1, 2, new AutopilotStatusControl { Margin = new Margin(8, 8), Width = 200, HorizontalAlignment = HorizontalAlignment.Left });
			UIManager.Instance.FingerPressed += UIManager_FingerPressed;
			UIManager.Instance.FingerMoved += UIManager_FingerMoved;
			UIManager.Instance.FingerReleased += UIManager_FingerReleased;
		}

		/// <summary>
		/// Global finger events drive UpdateControlsOpacity so the controls react to touches
		/// anywhere on screen.
		/// </summary>
		private void UIManager_FingerPressed(object sender, TouchActionEventArgs e)
		{
			UpdateControlsOpacity(e);
		}

		private void UIManager_FingerMoved(object sender, TouchActionEventArgs e)
		{
			UpdateControlsOpacity(e);
		}

		private void UIManager_FingerReleased(object sender, TouchActionEventArgs e)
		{
			UpdateControlsOpacity(e);
		}

		/// <summary>
		/// A touch on one of the controls brings them all back at once; one elsewhere on the
		/// screen keeps them from fading and brings them back as it goes on.
		/// </summary>
		private void UpdateControlsOpacity(TouchActionEventArgs e)
		{
			idleTime = 0;
			foreach (var control in buttons)
				if (control.IsVisible && control.Bounds.Contains(e.Position))
					controlsOpacity = 1f;
		}
	}
}
