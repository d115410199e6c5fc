using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Provides utility methods for assisting with various features and updates required by
	/// our many custom effects implemented in the engine.
	/// </summary>
	public static class EffectUtils
	{
		#region ComputeFogVector
		/// <summary>
		/// Builds a fog vector from the world-view matrix and the fog range held in fog (X is the
		/// start, Y is the end). fog.X must differ from fog.Y, because the difference is used as a
		/// divisor.
		/// </summary>
		public static void ComputeFogVector(ref Matrix worldView, ref Vector2 fog, out Vector4 fogVector)
		{
			float worldFogRange;
			float worldFog;
			Vector4 v0;
			Vector4 v1;	
			Vector3 vFogWorldViewRow2;

			//Retrieve all pertinent data.
			vFogWorldViewRow2 = worldView.Backward;
			// The w component is the offset of M44 from the fog start. The whole row is then
			// scaled by 1 / (start - end).
			v0 = new Vector4(worldView.M11, worldView.M12, worldView.M13, worldView.M44 - fog.X);
			v1 = new Vector4(vFogWorldViewRow2, worldView.M44 - fog.Y);
			v0 /= (fog.X - fog.Y);

			worldFogRange = (v1.Z - v0.Z);
			// Gives the fraction of the range at which the z of v0 reaches zero. If v1.Z equals
			// v0.Z, this divides by zero.
			worldFog = (0.0f - v0.Z) / worldFogRange;
			
			//scale to compare with input depth
			worldFog *= 1.0f / 256.0f;
			// Dividing by 1/worldFog is the same as multiplying v0 by worldFog.
			v0 /= (1.0f / worldFog);

			fogVector = v1 - v0;
		}

		/// <summary>
		/// The same as the Vector2 overload, but with the fog start and end passed separately.
		/// fogStart must differ from fogEnd.
		/// </summary>
		public static void ComputeFogVector(ref Matrix worldView, float fogStart, float fogEnd, out Vector4 fogVector)
		{
			float worldFogRange;
			float worldFog;
			Vector4 v0;
			Vector4 v1;	
			Vector3 vFogWorldViewRow2;

			//Retrieve all pertinent data.
			vFogWorldViewRow2 = worldView.Backward;
			v0 = new Vector4(worldView.M11, worldView.M12, worldView.M13, worldView.M44 - fogStart);
			v1 = new Vector4(vFogWorldViewRow2, worldView.M44 - fogEnd);
			v0 /= (fogStart - fogEnd);

			worldFogRange = (v1.Z - v0.Z);
			worldFog = (0.0f - v0.Z) / worldFogRange;
			
			//scale to compare with input depth
			worldFog *= 1.0f / 256.0f;
			// Multiplies v0 by worldFog. The factor includes the 1/256 scaling applied above.
			v0 /= (1.0f / worldFog);

			fogVector = v1 - v0;
		}
		
		/// <summary>
		/// The fog color is the atmosphere color at 90% with full alpha. For example, (1, 0.5, 0)
		/// becomes (0.9, 0.45, 0, 1).
		/// </summary>
		public static void ComputeFogColor(ref Vector3 atmosphereColor, out Vector4 fogColor)
		{
			Vector3 fogColorTemp;
			fogColorTemp = atmosphereColor * 0.9f;
			fogColor = new Vector4(fogColorTemp, 1);
		}
		#endregion
	}
}
