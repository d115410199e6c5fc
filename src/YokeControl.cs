using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Yoke indicator drawn inside a container control.
	/// </summary>
	public class YokeControl : ContainerControl
	{
		Texture2D bitmap;

		/// <summary>
		/// Roll and pitch values are kept as separate arrays.
		/// </summary>
		float[] rollValues, pitchValues;
		float defaultYokeSize;
		public YokeControl ()
		{
		}

		public override void Render (RenderingContext context)
		{
		}
	}
}
