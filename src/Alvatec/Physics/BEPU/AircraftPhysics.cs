using System;
using System.Collections.Generic;
using System.ComponentModel;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.CollisionShapes.CompoundShapes;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.Vehicle;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.Constraints.TwoEntity.JointLimits;
using BEPUphysics.Constraints.TwoEntity.LinearAxisMotors;
using BEPUphysics.Constraints.TwoEntity.Joints;
using BEPUphysics.Constraints.TwoEntity.JointMotors;
using BEPUphysics.PositionUpdating;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.Physics.BEPU
{
	/// <summary>
	/// BEPU rigid body for the aircraft: a compound main body plus vehicle wheels, rebuilt from an
	/// AircraftConfiguration.
	/// </summary>
	public class AircraftPhysics : IAircraftPhysics
	{
		/// <summary>
		/// This field is static, so its value is shared by every AircraftPhysics instance.
		/// </summary>
		private static int AircraftIndex;
		private Model model;
		private Vehicle _vehicle;
		private CompoundBody _mainBody;
		private IWheel[] _wheelArray;
		private List<BEPUWheel> _wheels;
		private BEPUPhysicsEngine Engine;
		/// <summary>
		/// Maps each weight point to its shape entry, so that a later weight change can reach the
		/// right piece of the compound body.
		/// </summary>
		private Dictionary<WeightPointDefinition, CompoundShapeEntry> weightPointDefinitionToBox;
		private List<CompoundShapeEntry> bodies;
		private CompoundShapeEntry[] mutableShapeEntries;
		private bool isBraking;
		/// <summary>
		/// When true, weight changes in the configuration are not applied to the body while it is
		/// live.
		/// </summary>
		private bool disableLiveWeightUpdates;
		private bool isOnGround;
		private AircraftConfiguration configuration;

		public bool DisableLiveWeightUpdates {
            set
            {
            }
		}
		
		public event EventHandler SetupCompleted;
		public event EventHandler Crashed;
		
		public bool IsOnGround {
            set
            {
            }
		}
		
		public AircraftConfiguration Configuration {
            set
            {
            }
		}
		
		public CompoundBody MainBody {
            set
            {
            }
		}
		
		public Matrix OffsetTransform {
            set
            {
            }
		}
		
		public Matrix InverseOffsetTransform {
            set
            {
            }
		}

		public Matrix Transform {
			set
			{
			}
		}
		
		public IWheel[] Wheels {
			get;
			private set;
		}
		
		public AircraftPhysics (BEPUPhysicsEngine engine)
		{
		}
		
		public void AddLocalForceAtLocalPosition (ref Vector3 force, ref Vector3 position)
		{
		}
		
		/// <summary>
		/// result is always Vector3.Zero in this body, whatever position is passed in.
		/// </summary>
		public void GetLocalPointVelocity (ref Vector3 position, out Vector3 result)
		{
			result = Vector3.Zero;
		}

		/// <summary>
		/// Builds the physics body from the model and the configuration. Destroy should undo this.
		/// </summary>
		public void Create (Model model, AircraftConfiguration configuration)
		{
		}

		private void Configuration_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
		}
		
		private void CreateMainBody ()
		{
		}
		
		private void Events_InitialCollisionDetected2 (BEPUphysics.Collidables.MobileCollidables.EntityCollidable sender, BEPUphysics.Collidables.Collidable other, BEPUphysics.NarrowPhaseSystems.Pairs.CollidablePairHandler pair)
		{
		}
		
		private void ConfigurationPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Rebuilds the body, for example after the shapes or wheels change.
		/// </summary>
		public void Rebuild ()
		{
		}

		public Dictionary<WheelDefinition, Vector3> OriginalWheelPositions {
			set
			{
			}
		}
		
		private void CreateWheels ()
		{
		}

		public void Destroy ()
		{
		}
		
		private void DestroyVehicle ()
		{
		}
		
		public void GearDown ()
		{
		}
		
		public void GearUp ()
		{
		}
		
		public void Update (float dt)
		{
		}

		public void ClearShapes ()
		{
		}
		
		/// <summary>
		/// Each weight point adds one entry to the compound shape. ClearShapes empties the set
		/// before it is rebuilt.
		/// </summary>
		public void AddShape (WeightPointDefinition weight)
		{
		}
		
		public void Render ()
		{
		}
		
		/// <summary>
		/// The value is a percentage of full steering, not an angle.
		/// </summary>
		public void SetSteeringAngle (float percentage)
		{
		}

		public void ApplyBrakes (bool state)
		{
		}
	
		public void ResetPositionAngleAndVelocity (Vector3 position)
		{
		}
		
		/// <summary>
		/// Places the aircraft at a position facing at, with the given speed along that heading.
		/// </summary>
		public void ResetPosition (Vector3 position, Vector3 at, float speed)
		{
		}

		public void ResetPosition (Matrix matrix, float speed)
		{
		}
		
		/// <summary>
		/// Sets position, linear velocity and angular velocity together, so no leftover motion
		/// carries over.
		/// </summary>
		public void ResetPosition (Matrix matrix, Vector3 velocity, Vector3 angularVelocity)
		{
		}
	}
}
