using System;

using Microsoft.Xna.Framework;

using Alvatec.InfiniteRunway.Core;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Flight controls page that adds rudder, brakes, approach mode and trim to the shared
	/// controls.
	/// </summary>
	public class FlightControlsPage : FlightControlsPageBase
	{
		private Slider rudderSlider;

		private CheckBox brakesButton;

		private CheckBox apprCheckbox;

		private PopInSlider trimButton;

		ControlSurface trimControlSurface;

		/// <summary>
		/// Brakes and trim join the panel at the left; the rudder lies at the bottom, beside the
		/// throttle. The trim pops its slider in while a finger is on it: drawn up or down, it moves
		/// the elevator trim from full nose down to full nose up.
		/// </summary>
		public FlightControlsPage(string page)
			: base(page)
		{
			brakesButton = new CheckBox { Text = Strings.Brakes, Margin = new Margin(8, 8), Name = "brakesButton" };
			brakesButton.ButtonClicked += brakesButton_ButtonClicked;
			controlsPanel.AddChild(0, 3, brakesButton);
			trimButton = new PopInSlider { Margin = new Margin(8, 8), MinValue = -100, MaxValue = 100, DefaultValue = 0, ShowSidePreview = true };
			trimButton.ValueChanged += trimButton_ValueChanged;
			trimButton.FingerReleased += TrimButton_PopoutDismissed;
			controlsPanel.AddChild(0, 4, trimButton);

			rudderSlider = new Slider { Margin = new Margin(8, 8), Name = "rudderSlider" };
			rudderSlider.SetTicks(100, -1, 1);
			rudderSlider.MinimumTrackColor = rudderSlider.MaximumTrackColor;
			rudderSlider.SliderPositionChanged += rudderSlider_SliderPositionChanged;
			rudderSlider.FingerReleased += rudderSlider_FingerReleased;
			AddChild(2, 6, rudderSlider);
			var rudderTextBlock = new TextBlock { Text = Strings.Rudder, Margin = new Margin(8, 8), TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			AddChild(3, 6, rudderTextBlock);
			autopilotButton.ButtonClicked += (sender, e) => ShowPage(new AutopilotPage());
			var systemsButton = new Button(Strings.BtnSystems, false) { Margin = new Margin(8, 8), Width = 150, HorizontalAlignment = HorizontalAlignment.Right };
			systemsButton.ButtonClicked += (sender, e) => ShowPage(new AircraftSystemsPage());
			AddChild(2, 1, systemsButton);
			apprCheckbox = new CheckBox { Text = Strings.AutopilotApproach, Margin = new Margin(8, 8), Width = 150, HorizontalAlignment = HorizontalAlignment.Right };
			apprCheckbox.ButtonClicked += apprCheckbox_ButtonClicked;
			AddChild(2, 2, apprCheckbox);
		}

		/// <summary>
		/// Approach mode flies the autopilot down the runway's localizer and glide slope.
		/// </summary>
		private void apprCheckbox_ButtonClicked(object sender, EventArgs e)
		{
			var autopilot = aircraft.Systems.Autopilot;
			autopilot.EnableApproach = apprCheckbox.Checked;
			if (apprCheckbox.Checked)
				autopilot.Enabled = true;
		}

		public override void NavigatedTo()
		{
			base.NavigatedTo();
			trimControlSurface = aircraft.ControlSurfaceManager.GetControlSurface(eSections.Elevator);
			apprCheckbox.IsVisible = aircraft.Configuration.HasAutopilot;
		}

		/// <summary>
		/// The brakes and the trim follow the aircraft, whose keys and joystick move them too; the
		/// trim shows in degrees of the elevator.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			if (aircraft == null)
				return;
			brakesButton.Checked = aircraft.IsBraking;
			apprCheckbox.Checked = aircraft.Systems.Autopilot.EnableApproach && aircraft.Systems.Autopilot.Enabled;
			var trimAxis = InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis;
			if (!trimAxis.Override)
				trimButton.Value = trimAxis.Value * 100;
			trimButton.Text = string.Format(Strings.TrimDegreesFormat, trimAxis.Value * (trimControlSurface != null ? trimControlSurface.Definition.TrimMaxDeflection : 0));
        }

		/// <summary>
		/// On, the brakes hold as while their key is down; off, they let go as at its release.
		/// </summary>
		private void brakesButton_ButtonClicked(object sender, EventArgs e)
		{
			if (brakesButton.Checked)
				commands.BrakesCommand.Execute();
			else if (commands.BrakesCommand.Released != null)
				commands.BrakesCommand.Released();
		}

		/// <summary>
		/// Let go, the rudder centres and the keys or a joystick have it again.
		/// </summary>
		private void rudderSlider_FingerReleased(object sender, EventArgs e)
		{
			rudderSlider.Value = 0;
			InfiniteRunwayCore.Instance.FlightCommands.YawAxis.Override = false;
		}

		/// <summary>
		/// Static handlers take the sender and its arguments only and cannot use page instance
		/// state.
		/// </summary>
		private static void rudderSlider_SliderPositionChanged(object sender, SliderPositionChangedEventArgs args)
		{
			InfiniteRunwayCore.Instance.FlightCommands.YawAxis.OverrideValue = (float)args.Source.Value;
        }

		/// <summary>
		/// While the trim slider is drawn, it holds the elevator trim.
		/// </summary>
		private void trimButton_ValueChanged(object sender, EventArgs e)
        {
			InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis.OverrideValue = (float)trimButton.Value / 100;
        }

		/// <summary>
		/// Once the trim slider is let go, the trim stays at its setting and the trim keys move it
		/// on from there.
		/// </summary>
        private static void TrimButton_PopoutDismissed(object sender, EventArgs e)
        {
			var axis = InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis;
			if (!axis.Override)
				return;
			axis.AdditionalValue = (float)((PopInSlider)sender).Value / 100 - axis.AxisValue;
			axis.Override = false;
        }

        private static void Button1_PopoutDismissed(object param0, EventArgs param1)
        {
        }
    }
}
