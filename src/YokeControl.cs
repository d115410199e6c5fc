/*
 * Draws the current roll and pitch commands as a square inside a box with a centre cross, with the
 * eleven frames before it as fading squares. Each Render shifts both 12-value histories one place
 * left and appends the latest axis values, so the trail advances once per frame drawn.
 */
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.InfiniteRunway
{
	public class YokeControl : ContainerControl
	{
		Texture2D bitmap;

		float[] rollValues, pitchValues;
		float defaultYokeSize;
		public YokeControl ()
		{
			rollValues = new float[12];
			pitchValues = new float[12];
			defaultYokeSize = 0.15f;
		}

		/// <summary>
		/// The yoke's travel as a square with a cross at its centre, and the yoke in it (roll
		/// across, a pull down) with a fading trail of where it was the last frames.
		/// </summary>
		public override void Render (RenderingContext context)
		{
			var commands = Alvatec.InfiniteRunway.Core.InfiniteRunwayCore.Instance?.FlightCommands;
			// Without flight commands nothing is drawn and the histories are not advanced.
			if (commands == null)
				return;
			// Drops the oldest value at index 0; the newest value always sits at the last index.
			System.Array.Copy (rollValues, 1, rollValues, 0, rollValues.Length - 1);
			System.Array.Copy (pitchValues, 1, pitchValues, 0, pitchValues.Length - 1);
			rollValues[rollValues.Length - 1] = commands.RollAxis.Value;
			pitchValues[pitchValues.Length - 1] = commands.PitchAxis.Value;

			Rectangle bounds = Bounds;
			int size = System.Math.Min (bounds.Width, bounds.Height);
			var box = new Rectangle (bounds.Center.X - size / 2, bounds.Center.Y - size / 2, size, size);
			context.DrawBorder (context.SpriteBatch, box, 1, UIResources.InactiveForegroundColor);
			context.DrawLine (new Vector2 (box.Center.X, box.Top), new Vector2 (box.Center.X, box.Bottom), UIResources.InactiveForegroundColor);
			context.DrawLine (new Vector2 (box.Left, box.Center.Y), new Vector2 (box.Right, box.Center.Y), UIResources.InactiveForegroundColor);
			// The yoke mark is 15% of the box side, and never smaller than 2 px.
			int mark = System.Math.Max (2, (int)(size * defaultYokeSize));
			for (int i = 0; i < rollValues.Length; i++)
			{
				// An axis value of 1 in a 200 px box with a 30 px mark gives an 85 px offset,
				// which puts the mark's edge on the box edge. Positive pitch moves the mark down.
				int x = box.Center.X + (int)(rollValues[i] * (size - mark) / 2);
				int y = box.Center.Y + (int)(pitchValues[i] * (size - mark) / 2);
				// Opacity grows with age order: the oldest mark is drawn at 1/12 and the newest at
				// full strength.
				context.DrawRectangle (new Rectangle (x - mark / 2, y - mark / 2, mark, mark), UIResources.AccentColor * ((i + 1f) / rollValues.Length));
			}
		}
	}
}
