using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BEPUphysics;
using BEPUphysics.PositionUpdating;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.BroadPhaseSystems;
using BEPUphysics.NarrowPhaseSystems;
using System.Collections.Generic;
using BEPUphysics.Entities;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Collidables;
using BEPUphysics.Constraints.SolverGroups;
using BEPUphysics.Vehicle;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.CollisionShapes;
using BEPUphysics.PropertySynchronization;
using Alvatec.Framework;

namespace Alvatec.Physics.BEPU
{
	/// <summary>
	/// Owns the BEPU Space and the terrain meshes that collide with aircraft.
	/// </summary>
	public class BEPUPhysicsEngine : IAircraftPhysicsEngine, IPhysicsEngine
	{
		private Space space;
		private float timeStep;
		private List<TerrainMesh> meshes;

		public Space Space {
			get;
			private set;
		}
		
		/// <summary>
		/// Fixed step used when advancing the Space. Update receives the frame's dt separately.
		/// </summary>
		public float TimeStep {
            set
            {
            }
		}
		
		public List<TerrainMesh> Meshes {
            set
            {
            }
		}

		public void Update (float dt)
		{
		}
		
		public void Force ()
		{
		}
		
		/// <summary>
		/// The vector is applied as gravity to the Space as given, with no normalisation.
		/// </summary>
		public void SetGravity (Vector3 v)
		{
		}
	}
}
