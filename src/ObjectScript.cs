/*
 * Defines a base script with empty per-frame Update and Render hooks, and three light-effect
 * subclasses that declare effect, mesh, interpolator and timing fields. Their constructors assign
 * none of these fields and their Update overrides do nothing, so every field keeps its default of
 * null or 0. Render falls through to the empty base method.
 */
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	public class ObjectScript
	{
		public virtual void Update (float dt)
		{
		}
		
		public virtual void Render ()
		{
		}
	}
	
	public class BeaconEffect : ObjectScript
	{
		protected BasicEffect effect;
		protected TableInterpolator interpolator;
		protected RenderingParameters parameters;
		/// <summary>
		/// time starts at 0, and nothing here advances it.
		/// </summary>
		protected float time;

		public BeaconEffect (BasicEffect effect, ModelMesh mesh)
		{
		}

		public override void Update (float dt)
		{
		}
	}
	
	public class StrobeEffect : ObjectScript
	{
		protected ModelMesh mesh;
		protected BasicEffect effect;
		protected TableInterpolator interpolator;
		protected TableInterpolator distanceInterpolator;
		protected TableInterpolator atmosphereColorInterpolator;
		protected TableInterpolator fovInterpolator;
		protected RenderingParameters parameters;
		protected float time;
		
		public StrobeEffect (BasicEffect effect, ModelMesh mesh)
		{
		}
		
		public override void Update (float dt)
		{
		}
	}
	
	public class LandingLightEffect : ObjectScript
	{
		protected ModelMesh mesh;
		protected BasicEffect effect;
		protected TableInterpolator distanceInterpolator;
		protected TableInterpolator atmosphereColorInterpolator;
		protected TableInterpolator fovInterpolator;
		protected RenderingParameters parameters;
		protected float time;

		public LandingLightEffect (BasicEffect effect, ModelMesh mesh)
		{
		}

		public override void Update (float dt)
		{
		}
	}
}
