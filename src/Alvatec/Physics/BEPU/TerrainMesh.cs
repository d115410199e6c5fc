/*
 * Samples an elevation function over a square grid centred on a given point and wraps the heights
 * in a BEPU Terrain, which BEPUPhysicsEngine.Meshes puts into the Space. The constructor does all
 * the work. The properties only store values, so changing Heights, Spacing or StartPosition
 * afterwards leaves the built Terrain as it was.
 */
using System;
using Microsoft.Xna.Framework;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionShapes;
using BEPUphysics.MathExtensions;
using BEPUphysics.CollisionShapes.ConvexShapes;

namespace Alvatec.Physics.BEPU
{
	public class TerrainMesh
	{
		private float[,] heights;
		private int count;
		private float spacing;
		private int nodeIndex;
		private Terrain terrain;
		private Vector3 startPosition;

		public int NodeIndex {
			get { return this.nodeIndex; }
            set
            {
				this.nodeIndex = value;
            }
		}
		
		public Terrain Terrain {
			get { return this.terrain; }
            set
            {
				this.terrain = value;
            }
		}
		
		public float[,] Heights {
			get { return this.heights; }
			set
			{
				this.heights = value;
			}
		}
		
		public int Count {
			get { return this.count; }
			set
			{
				this.count = value;
			}
		}
		
		public float Spacing {
			get { return this.spacing; }
			set
			{
				this.spacing = value;
			}
		}
		
		public Vector3 StartPosition
		{
			get { return this.startPosition; }
			set
			{
				this.startPosition = value;
			}
		}

		/// <summary>
		/// getElevation is sampled at each grid point to fill heights. length gives the sample
		/// count and size the extent. position is the centre of the grid; its height is not used.
		/// </summary>
		public TerrainMesh (int length, float size, Vector3 position, Func<Vector3, float> getElevation)
		{
			this.count = length;
			// There are length samples with length - 1 gaps between them, so length 5 and size 100
			// give a spacing of 25. A length of 1 divides by zero and gives an infinite spacing.
			this.spacing = size / (length - 1);
			// This is the grid corner with the lowest X and Z, at height 0. Position (1000, 40,
			// 2000) with size 100 gives (950, 0, 1950), and the last sample lands at 950 + 4 × 25
			// = 1050.
			this.startPosition = new Vector3 (position.X - size / 2, 0, position.Z - size / 2);
			this.heights = new float[length, length];
			for (int x = 0; x < length; x++)
				for (int z = 0; z < length; z++)
					this.heights[x, z] = getElevation (this.startPosition + new Vector3 (x * this.spacing, 0, z * this.spacing));
			// The transform scales grid indices by spacing in X and Z and by 1 in Y, so the
			// sampled heights are used as given. It then moves the grid to startPosition, matching
			// the points sampled above.
			this.terrain = new Terrain (this.heights, new AffineTransform (new Vector3 (this.spacing, 1, this.spacing), Quaternion.Identity, this.startPosition));
		}
	}
}
