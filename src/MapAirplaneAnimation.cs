/*
 * Mutable per-player state that LiveMapControl keeps: position as map fractions, size, opacity,
 * the animTime stamp of the last refresh, and the ID and message drawn beside it.
 */
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Animation state of an airplane shown in the live map.
	/// </summary>
	public class MapAirplaneAnimation
	{
		private float size;
		private float opacity;
		private float time;
		private string id;
		private string message;

		public Vector2 Position { get; set; }

		public float Size
		{
			get { return size; }
			set { size = value; }
		}

		public float Opacity
		{
			get { return opacity; }
			set { opacity = value; }
		}

		/// <summary>
		/// Compared with the map's animTime: entries older than 1 s are removed.
		/// </summary>
		public float Time
		{
			get { return time; }
			set { time = value; }
		}

		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		public string Message
		{
			get { return message; }
			set { message = value; }
		}
	}
}
