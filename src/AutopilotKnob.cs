using System;
using System.Text;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// ValueKnobControl specialised for one autopilot setting, picked by AutopilotControl.
	/// </summary>
	public class AutopilotKnob : ValueKnobControl
	{
        private StringBuilder cache;

		public string UnitlessText { get; set; }

		public Autopilot Autopilot { get; set; }

		public AutopilotItem AutopilotControl { get; set; }

		public AutopilotKnob()
		{
		}

		public override void Dispose()
		{
		}

		private void AutoPilot_SpeedHoldModeChanged(object sender, EventArgs e)
		{
		}

		protected override void UpdateValue(float newInterval)
		{
		}

		protected override void RenderButton(RenderingContext context, ref Rectangle bounds)
		{
		}

		protected override void DrawText(RenderingContext context, ref Rectangle localBounds, ref Color foreground)
		{
		}

		internal override void OnTap(TouchActionEventArgs e)
		{
		}

		protected override void UpdateCheckedState()
		{
		}

		protected override void UpdateCurrentValue()
		{
		}

		public override void Update(float p)
		{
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
