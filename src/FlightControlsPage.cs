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

		private JogControl trimButton;

		ControlSurface trimControlSurface;

		/// <summary>
		/// Brakes and trim join the panel at the left; the rudder lies at the bottom, beside the
		/// throttle. The trim jog steps through the elevator trim from full nose down to full
		/// nose up.
		/// </summary>
		public FlightControlsPage(string page)
			: base(page)
		{
			brakesButton = new CheckBox { Text = Strings.Brakes, Margin = new Margin(8, 8) };
			brakesButton.ButtonClicked += brakesButton_ButtonClicked;
			controlsPanel.AddChild(0, 3, brakesButton);
			trimButton = new JogControl { Margin = new Margin(8, 8), PopoutAlignment = Alignment.Right, UseColumns = true, MaxColumns = 3 };
			for (int step = -5; step <= 5; step++)
				trimButton.AddItem(string.Format(Strings.TrimFormat, step * 20)).Value = step / 5f;
			trimButton.Selected = 5;
			trimButton.ItemChanged += t_ValueChanged;
			trimButton.PopoutDismissed += TrimButton_PopoutDismissed;
			trimButton.FingerReleased += TrimButton_PopoutDismissed;
			controlsPanel.AddChild(0, 4, trimButton);

			rudderSlider = new Slider { Margin = new Margin(8, 8) };
			rudderSlider.SetTicks(100, -1, 1);
			rudderSlider.MinimumTrackColor = rudderSlider.MaximumTrackColor;
			rudderSlider.SliderPositionChanged += t_SliderPositionChanged;
			rudderSlider.FingerReleased += rudderSlider_FingerReleased;
			AddChild(2, 6, rudderSlider);
			var rudderTextBlock = new TextBlock { Text = Strings.Rudder, Margin = new Margin(8, 8), TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			AddChild(3, 6, rudderTextBlock);
		}

		public override void NavigatedTo()
		{
			base.NavigatedTo();
			trimControlSurface = aircraft.ControlSurfaceManager.GetControlSurface(eSections.Elevator);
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
			float trim = InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis.Value;
			trimButton.Control1 = string.Format(Strings.TrimDegreesFormat, trim * (trimControlSurface != null ? trimControlSurface.Definition.TrimMaxDeflection : 0));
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
		private static void t_SliderPositionChanged(object sender, SliderPositionChangedEventArgs args)
		{
			InfiniteRunwayCore.Instance.FlightCommands.YawAxis.OverrideValue = (float)args.Source.Value;
        }

		/// <summary>
		/// The trim jog holds the elevator trim at the setting picked or stepped to.
		/// </summary>
		private void t_ValueChanged(object sender, EventArgs e)
        {
			InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis.OverrideValue = trimButton.SelectedItem.Value;
        }

		/// <summary>
		/// Once the jog is let go (or its popout closes), the trim stays at its setting and the trim
		/// keys move it on from there.
		/// </summary>
        private static void TrimButton_PopoutDismissed(object param0, EventArgs param1)
        {
			var axis = InfiniteRunwayCore.Instance.FlightCommands.ElevatorTrimAxis;
			if (!axis.Override)
				return;
			axis.AdditionalValue = ((JogControl)param0).SelectedItem.Value - axis.AxisValue;
			axis.Override = false;
        }

        private static void Button1_PopoutDismissed(object param0, EventArgs param1)
        {
        }
    }
}
