using System;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A glide path down to a touchdown point, Angle (radians) above the ground.
	/// </summary>
	public class GlidePathInfo
	{
		public GlidePathInfo(Vector3 touchdown, float angle)
		{
			Touchdown = touchdown;
			Angle = angle;
		}

		public Vector3 Touchdown { get; private set; }

		public float Angle { get; private set; }

		/// <summary>
		/// How far (radians) a position lies above the path (below when negative), as seen from the
		/// touchdown point.
		/// </summary>
		public float GetDeviation(Vector3 position)
		{
			var offset = position - Touchdown;
			return (float)Math.Atan2(offset.Y, new Vector2(offset.X, offset.Z).Length()) - Angle;
		}
	}
}
