using System;
using Microsoft.Xna.Framework;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.Materials;
using BEPUphysics.CollisionShapes.ConvexShapes;

namespace Alvatec.Physics.BEPU
{
	/// <summary>
	/// Square height grid of count by count samples, spaced spacing apart, starting at
	/// StartPosition.
	/// </summary>
	public class TerrainMesh
	{
		private float[,] heights;
		private int count;
		private float spacing;
		private int nodeIndex;
		private Terrain terrain;

		public int NodeIndex {
            set
            {
            }
		}
		
		public Terrain Terrain {
            set
            {
            }
		}
		
		public float[,] Heights {
			set
			{
			}
		}
		
		public int Count {
			set
			{
			}
		}
		
		public float Spacing {
			set
			{
			}
		}
		
		public Vector3 StartPosition
		{
			set
			{
			}
		}

		/// <summary>
		/// GetElevation is sampled at each grid point to fill heights. length gives the sample
		/// count and size the extent.
		/// </summary>
		public TerrainMesh (int length, float size, Vector3 position, Func<Vector3, float> GetElevation)
		{
		}
	}
}
