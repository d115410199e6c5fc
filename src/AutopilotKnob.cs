using System;
using System.Text;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// ValueKnobControl specialised for one autopilot setting, picked by AutopilotControl.
	/// </summary>
	public class AutopilotKnob : ValueKnobControl
	{
        private StringBuilder cache;

		public string UnitlessText { get; set; }

		private Autopilot autopilot;

		/// <summary>
		/// Set after AutopilotControl: the speed knob then follows the speed hold mode.
		/// </summary>
		public Autopilot Autopilot
		{
			get { return autopilot; }
			set
			{
				autopilot = value;
				autopilot.SpeedHoldModeChanged += AutoPilot_SpeedHoldModeChanged;
				AutoPilot_SpeedHoldModeChanged(this, EventArgs.Empty);
			}
		}

		public AutopilotItem AutopilotControl { get; set; }

		/// <summary>
		/// One column of candidate values, so a tap on one picks it.
		/// </summary>
		public AutopilotKnob()
		{
			cache = new StringBuilder();
			MaxColumns = 1;
			InitialSwitchTimeStep = 0.25f;
		}

		public override void Dispose()
		{
			if (Autopilot != null)
				Autopilot.SpeedHoldModeChanged -= AutoPilot_SpeedHoldModeChanged;
			base.Dispose();
		}

		/// <summary>
		/// The speed knob says whether the speed is held with the throttle or with the pitch.
		/// </summary>
		private void AutoPilot_SpeedHoldModeChanged(object sender, EventArgs e)
		{
			if (AutopilotControl == AutopilotItem.Speed)
				UnitlessText = Autopilot.SpeedHoldMode == SpeedHoldMode.Pitch ? Strings.AutopilotSpeedPitch : Strings.AutopilotSpeed;
		}

		/// <summary>
		/// The candidates are built again around the target while the popout is closed.
		/// </summary>
		protected override void UpdateValue(float newInterval)
		{
			if (!PopoutActive)
				base.UpdateValue(newInterval);
		}

		/// <summary>
		/// Green while the autopilot holds this setting.
		/// </summary>
		protected override void RenderButton(RenderingContext context, ref Rectangle bounds)
		{
			UpdateCheckedState();
			base.RenderButton(context, ref bounds);
		}

		/// <summary>
		/// The setting's name over its target.
		/// </summary>
		protected override void DrawText(RenderingContext context, ref Rectangle localBounds, ref Color foreground)
		{
			cache.Clear().Append(UnitlessText).Append(' ').Append(FormatText(Value));
			context.DrawString(Font, FontSize, cache.ToString(), localBounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
		}

		/// <summary>
		/// A tap opens the candidates around the target; a tap on one makes it the target.
		/// </summary>
		internal override void OnTap(TouchActionEventArgs e)
		{
			if (!PopoutActive)
			{
				RepeatCount = 0;
				base.UpdateValue(-1);
				DisablePopout = false;
				base.OnTap(e);
				DisablePopout = true;
				return;
			}
			base.OnTap(e);
			if (SelectedItem == null)
				return;
			Value = SelectedItem.Value;
			switch (AutopilotControl)
			{
				case AutopilotItem.Altitude: Autopilot.TargetAltitude = Value; break;
				case AutopilotItem.Heading: Autopilot.TargetHeading = Value; break;
				case AutopilotItem.VerticalSpeed: Autopilot.TargetClimbRate = Value / 60; break;
				case AutopilotItem.Speed: Autopilot.TargetSpeed = Value; break;
			}
		}

		public override string FormatText(float value)
		{
			return value.ToString("0");
		}

		/// <summary>
		/// Each candidate shows its value, the target's highlighted.
		/// </summary>
		protected override void DrawItem(RenderingContext context, ref Rectangle rectangle, JogControlItem item, bool showBackground)
		{
			item.Draw(context, ref rectangle, this, item == SelectedItem, false);
		}

		protected override void UpdateCheckedState()
		{
			var status = Autopilot.Status;
			bool engaged = AutopilotControl == AutopilotItem.Altitude ? status.HasFlag(AutopilotStatus.Altitude)
				: AutopilotControl == AutopilotItem.Heading ? status.HasFlag(AutopilotStatus.Heading)
				: AutopilotControl == AutopilotItem.VerticalSpeed ? status.HasFlag(AutopilotStatus.VerticalSpeed) : status.HasFlag(AutopilotStatus.Speed);
			BackColor = engaged ? 0xff2e7d32 : 0xff444444;
		}

		/// <summary>
		/// The knob shows the autopilot's target (vertical speed in feet a minute).
		/// </summary>
		protected override void UpdateCurrentValue()
		{
			if (Autopilot == null || PopoutActive)
				return;
			Value = AutopilotControl == AutopilotItem.Altitude ? Autopilot.TargetAltitude : AutopilotControl == AutopilotItem.Heading ? Autopilot.TargetHeading
				: AutopilotControl == AutopilotItem.VerticalSpeed ? Autopilot.TargetClimbRate * 60 : Autopilot.TargetSpeed;
			base.UpdateCurrentValue();
		}

		public override void Update(float p)
		{
			base.Update(p);
		}

		/// <summary>
		/// The autopilot setting a knob drives.
		/// </summary>
		public enum AutopilotItem
		{
			Altitude,
			Heading,
			VerticalSpeed,
			Speed
		}
	}
}
