/*
 * A half-transparent panel of three label and status rows: whether the autopilot flies, its target
 * altitude and its target heading. Render reads the user aircraft's autopilot every frame and
 * writes the three statuses just before drawing, so the core and its aircraft must exist while the
 * panel is drawn.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	public class AutopilotPanel : Canvas
	{
		private TextBlock autopilotLabel;
		private TextBlock autopilotStatusLabel;
		private TextBlock altLabel;
		private TextBlock altStatusLabel;
		private TextBlock hdgLabel;
		private TextBlock hdgStatusLabel;

		/// <summary>
		/// Three rows, a label and its status in each: whether the autopilot flies, its altitude
		/// and its heading.
		/// </summary>
		public AutopilotPanel(int width, int height)
		{
			Width = width;
			Height = height;
			BackgroundColor = new Color(0f, 0f, 0f, 0.5f);
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			// The status column is twice as wide as the label column.
			ColumnDefinitions.Add(new ColumnDefinition(0f, 2f, true));
			// Three equal star rows share the given height.
			for (int row = 0; row < 3; row++)
				RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			autopilotLabel = new TextBlock { Text = Strings.AutopilotLabel, Margin = new Margin(4, 0) };
			autopilotStatusLabel = new TextBlock();
			altLabel = new TextBlock { Text = Strings.AutopilotAltitude, Margin = new Margin(4, 0) };
			altStatusLabel = new TextBlock();
			hdgLabel = new TextBlock { Text = Strings.AutopilotHeading, Margin = new Margin(4, 0) };
			hdgStatusLabel = new TextBlock();
			AddChild(0, 0, autopilotLabel);
			AddChild(1, 0, autopilotStatusLabel);
			AddChild(0, 1, altLabel);
			AddChild(1, 1, altStatusLabel);
			AddChild(0, 2, hdgLabel);
			AddChild(1, 2, hdgStatusLabel);
		}

		public override void Render(RenderingContext context)
		{
			// Read fresh each frame rather than kept, so a changed aircraft is picked up.
			var autopilot = InfiniteRunwayCore.Instance.Aircraft.Systems.Autopilot;
			autopilotStatusLabel.Text = autopilot.Enabled ? Strings.AutopilotOn : Strings.AutopilotOff;
			altStatusLabel.Text = string.Format(Strings.FlightDataAltitudeFormat, autopilot.TargetAltitude);
			hdgStatusLabel.Text = string.Format(Strings.FlightDataHeadingFormat, autopilot.TargetHeading);
			base.Render(context);
		}
	}
}
