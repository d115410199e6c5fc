using System;

using Microsoft.Xna.Framework;

using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Jog control that lists camera choices and overrides rollover and item drawing.
	/// </summary>
	public class CameraJogControl : JogControl
	{
		public CameraJogControl()
		{
		}

		private void CameraJogControl_CurrentColumnChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Replaces the base wrap-around handling of the x and y selection indices, which are
		/// passed by reference.
		/// </summary>
		protected override void HandleRollover(ref int x, ref int y, bool rollover)
		{
		}

		protected override void DrawItem(RenderingContext context, ref Rectangle rectangle, JogControlItem item, bool showBackground)
		{
		}
	}
}
