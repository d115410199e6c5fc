using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BEPUphysics;
using BEPUphysics.PositionUpdating;
using System.Collections.Generic;
using BEPUphysics.Entities;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.Collidables;
using BEPUphysics.Vehicle;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.CollisionShapes;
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
		/// <summary>
		/// The aircraft created in this engine, updated each frame before the Space steps.
		/// </summary>
		internal readonly List<IAircraftPhysics> Aircraft = new List<IAircraftPhysics> ();

		public BEPUPhysicsEngine ()
		{
			this.Space = new Space ();
			this.meshes = new List<TerrainMesh> ();
			this.TimeStep = 1f / 60f;
		}

		public Space Space {
			get;
			private set;
		}
		
		/// <summary>
		/// Fixed step used when advancing the Space. Update receives the frame's dt separately.
		/// </summary>
		public float TimeStep {
			get { return this.timeStep; }
            set
            {
				this.timeStep = value;
				this.Space.TimeStepSettings.TimeStepDuration = value;
            }
		}
		
		/// <summary>
		/// The ground meshes in the Space. Assigning a list takes the old meshes out of the Space and
		/// puts the new ones in.
		/// </summary>
		public List<TerrainMesh> Meshes {
			get { return this.meshes; }
            set
            {
				foreach (var mesh in this.meshes)
					this.Space.Remove (mesh.Terrain);
				this.meshes = value;
				foreach (var mesh in this.meshes)
					this.Space.Add (mesh.Terrain);
            }
		}

		/// <summary>
		/// Applies each aircraft's forces over dt, then runs the whole fixed steps that fit in dt and
		/// the time left from earlier calls.
		/// </summary>
		public void Update (float dt)
		{
			foreach (var aircraft in this.Aircraft.ToArray ())
				aircraft.Update (dt);
			this.Space.Update (dt);
		}
		
		/// <summary>
		/// Runs one fixed step now, whatever time has gathered.
		/// </summary>
		public void Force ()
		{
			this.Space.Update ();
		}
		
		/// <summary>
		/// The vector is applied as gravity to the Space as given, with no normalisation.
		/// </summary>
		public void SetGravity (Vector3 v)
		{
			this.Space.ForceUpdater.Gravity = v;
		}
	}
}
