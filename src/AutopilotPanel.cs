using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Panel holding label and status text for autopilot, altitude and heading.
	/// </summary>
	public class AutopilotPanel : Canvas
	{
		private TextBlock autopilotLabel;
		private TextBlock autopilotStatusLabel;
		private TextBlock altLabel;
		private TextBlock altStatusLabel;
		private TextBlock hdgLabel;
		private TextBlock hdgStatusLabel;

		public AutopilotPanel(int width, int height)
		{
		}

		public override void Render(RenderingContext context)
		{
		}
	}
}
