using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BEPUphysics.CollisionShapes;
using BEPUphysics.CollisionShapes.ConvexShapes;
using BEPUphysics.CollisionShapes.CompoundShapes;
using BEPUphysics.Entities;
using BEPUphysics.Entities.Prefabs;
using BEPUphysics.MathExtensions;
using BEPUphysics.Vehicle;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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
		private Matrix offsetTransform;
		private Matrix inverseOffsetTransform;
		private Dictionary<WheelDefinition, Vector3> originalWheelPositions = new Dictionary<WheelDefinition, Vector3> ();
		/// <summary>
		/// Forces and their torque about the centre of mass gathered since the last Update, in world
		/// axes.
		/// </summary>
		private Vector3 force;
		private Vector3 torque;

		public bool DisableLiveWeightUpdates {
			get { return this.disableLiveWeightUpdates; }
            set
            {
				this.disableLiveWeightUpdates = value;
            }
		}
		
		public event EventHandler SetupCompleted;
		public event EventHandler Crashed;
		
		public bool IsOnGround {
			get { return this.isOnGround; }
            set
            {
				this.isOnGround = value;
            }
		}
		
		public AircraftConfiguration Configuration {
			get { return this.configuration; }
            set
            {
				this.configuration = value;
            }
		}
		
		public CompoundBody MainBody {
			get { return this._mainBody; }
            set
            {
				this._mainBody = value;
            }
		}
		
		public Matrix OffsetTransform {
			get { return this.offsetTransform; }
            set
            {
				this.offsetTransform = value;
            }
		}
		
		public Matrix InverseOffsetTransform {
			get { return this.inverseOffsetTransform; }
            set
            {
				this.inverseOffsetTransform = value;
            }
		}

		/// <summary>
		/// World matrix of the aircraft's origin (the model's); setting it moves the body there.
		/// </summary>
		public Matrix Transform {
			get { return this.offsetTransform * this._mainBody.WorldTransform; }
			set
			{
				this._mainBody.WorldTransform = this.inverseOffsetTransform * value;
			}
		}

		public Vector3 LinearVelocity {
			get { return this._mainBody.LinearVelocity; }
		}

		public Vector3 AngularVelocity {
			get { return this._mainBody.AngularVelocity; }
		}
		
		public IWheel[] Wheels {
			get;
			private set;
		}
		
		public AircraftPhysics (BEPUPhysicsEngine engine)
		{
			this.Engine = engine;
			this.weightPointDefinitionToBox = new Dictionary<WeightPointDefinition, CompoundShapeEntry> ();
			this.bodies = new List<CompoundShapeEntry> ();
			this._wheels = new List<BEPUWheel> ();
		}
		
		/// <summary>
		/// The force acts until the next Update, which applies it over that frame's dt.
		/// </summary>
		public void AddLocalForceAtLocalPosition (ref Vector3 force, ref Vector3 position)
		{
			var transform = this.Transform;
			var worldForce = Vector3.TransformNormal (force, transform);
			this.force += worldForce;
			this.torque += Vector3.Cross (Vector3.Transform (position, transform) - this._mainBody.Position, worldForce);
		}
		
		/// <summary>
		/// Velocity of the point at position, both in the aircraft's local axes.
		/// </summary>
		public void GetLocalPointVelocity (ref Vector3 position, out Vector3 result)
		{
			var arm = Vector3.Transform (position, this.Transform) - this._mainBody.Position;
			var velocity = this._mainBody.LinearVelocity + Vector3.Cross (this._mainBody.AngularVelocity, arm);
			result = Vector3.Transform (velocity, Quaternion.Conjugate (this._mainBody.Orientation));
		}

		/// <summary>
		/// Builds the physics body from the model and the configuration. Destroy should undo this.
		/// The wheels sit where OriginalWheelPositions says, else at the model's bones named by
		/// WheelDefinition.NodeName, else at WheelDefinition.Position. The engine updates the
		/// aircraft from then on, until Destroy.
		/// </summary>
		public void Create (Model model, AircraftConfiguration configuration)
		{
			this.model = model;
			this.configuration = configuration;
			this.configuration.PropertyChanged += this.Configuration_PropertyChanged;
			if (model != null)
			{
				var bones = new Matrix[model.Bones.Count];
				model.CopyAbsoluteBoneTransformsTo (bones);
				foreach (var wheel in configuration.WheelDefinitions)
					foreach (var bone in model.Bones)
						if (bone.Name == wheel.NodeName && !this.originalWheelPositions.ContainsKey (wheel))
							this.originalWheelPositions[wheel] = bones[bone.Index].Translation;
			}
			foreach (var wheel in configuration.WheelDefinitions)
				if (!this.originalWheelPositions.ContainsKey (wheel))
					this.originalWheelPositions[wheel] = wheel.Position;
			this.Rebuild ();
			this.Engine.Aircraft.Add (this);
		}

		private void Configuration_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (!this.disableLiveWeightUpdates)
				this.Rebuild ();
		}
		
		/// <summary>
		/// One body of all the weight points, at their centre of mass, with no damping: the air's
		/// drag comes from the aerodynamic forces.
		/// </summary>
		private void CreateMainBody ()
		{
			float mass = 0;
			foreach (var entry in this.bodies)
				mass += entry.Weight;
			this._mainBody = new CompoundBody (this.bodies, mass);
			this.mutableShapeEntries = this.bodies.ToArray ();
			this.offsetTransform = Matrix.CreateTranslation (-this._mainBody.Position);
			this.inverseOffsetTransform = Matrix.CreateTranslation (this._mainBody.Position);
			this._mainBody.LinearDamping = 0;
			this._mainBody.AngularDamping = 0;
			this._mainBody.PositionUpdateMode = PositionUpdateMode.Continuous;
			this._mainBody.Tag = this;
			this._mainBody.CollisionInformation.InitialCollisionDetected += this.MainBody_InitialCollisionDetected;
			this.Engine.Space.Add (this._mainBody);
		}
		
		/// <summary>
		/// The body itself (not a wheel) hit something: it crashes when the force that stops its
		/// approach speed at the contact within one step reaches CrashForce.
		/// </summary>
		private void MainBody_InitialCollisionDetected (BEPUphysics.Collidables.MobileCollidables.EntityCollidable sender, BEPUphysics.Collidables.Collidable other, BEPUphysics.NarrowPhaseSystems.Pairs.CollidablePairHandler pair)
		{
			foreach (var contact in pair.Contacts)
			{
				float impactForce = this._mainBody.Mass * Math.Abs (Vector3.Dot (contact.RelativeVelocity, contact.Contact.Normal)) / this.Engine.TimeStep;
				if (impactForce >= this.configuration.CrashForce)
				{
					this.Crashed?.Invoke (this, EventArgs.Empty);
					return;
				}
			}
		}
		
		private void WeightPoint_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (!this.disableLiveWeightUpdates)
				this.Rebuild ();
		}

		/// <summary>
		/// Rebuilds the body, for example after the shapes or wheels change. The aircraft keeps its
		/// place, its motion, its gear position, brakes and steering.
		/// </summary>
		public void Rebuild ()
		{
			bool existed = this._mainBody != null;
			var transform = existed ? this.Transform : Matrix.Identity;
			var velocity = existed ? this._mainBody.LinearVelocity : Vector3.Zero;
			var angularVelocity = existed ? this._mainBody.AngularVelocity : Vector3.Zero;
			bool gearUp = this._vehicle != null && this._vehicle.Wheels.Count < this._wheels.Count;
			this.DestroyVehicle ();
			if (existed)
				this.Engine.Space.Remove (this._mainBody);
			this.ClearShapes ();
			foreach (var weight in this.configuration.WeightPointDefinitions)
				this.AddShape (weight);
			this.CreateMainBody ();
			this.CreateWheels ();
			this.ResetPosition (transform, velocity, angularVelocity);
			if (gearUp)
				this.GearUp ();
			this.SetupCompleted?.Invoke (this, EventArgs.Empty);
		}

		public Dictionary<WheelDefinition, Vector3> OriginalWheelPositions {
			get { return this.originalWheelPositions; }
			set
			{
				this.originalWheelPositions = value;
			}
		}
		
		/// <summary>
		/// One wheel a WheelDefinition, hanging down from its original position. While the
		/// definitions stay the same the wheels stay too (with their contact, steering and brake),
		/// moved to the new centre of mass.
		/// </summary>
		private void CreateWheels ()
		{
			this._vehicle = new Vehicle (this._mainBody);
			var definitions = this.configuration.WheelDefinitions;
			bool same = this._wheels.ConvertAll (wheel => wheel.Definition).SequenceEqual (definitions);
			if (!same)
				this._wheels.Clear ();
			for (int i = 0; i < definitions.Length; i++)
			{
				var attachment = Vector3.Transform (this.originalWheelPositions[definitions[i]], this.offsetTransform);
				if (same)
					this._wheels[i].Wheel.Suspension.LocalAttachmentPoint = attachment;
				else
					this._wheels.Add (new BEPUWheel (definitions[i], attachment));
				this._vehicle.AddWheel (this._wheels[i].Wheel);
			}
			this._wheelArray = this._wheels.ToArray ();
			this.Wheels = this._wheelArray;
			this.Engine.Space.Add (this._vehicle);
			this.ApplyBrakes (this.isBraking);
		}

		/// <summary>
		/// Takes the body and its wheels out of the physics and stops listening to the
		/// configuration.
		/// </summary>
		public void Destroy ()
		{
			this.Engine.Aircraft.Remove (this);
			this.DestroyVehicle ();
			if (this._mainBody != null)
				this.Engine.Space.Remove (this._mainBody);
			this._mainBody = null;
			this._wheels.Clear ();
			this.ClearShapes ();
			this.configuration.PropertyChanged -= this.Configuration_PropertyChanged;
		}
		
		private void DestroyVehicle ()
		{
			if (this._vehicle != null)
				this.Engine.Space.Remove (this._vehicle);
			this._vehicle = null;
		}
		
		public void GearDown ()
		{
			foreach (var wheel in this._wheels)
				if (!this._vehicle.Wheels.Contains (wheel.Wheel))
					this._vehicle.AddWheel (wheel.Wheel);
		}
		
		/// <summary>
		/// Retracted wheels leave the physics, so the aircraft no longer rolls on them.
		/// </summary>
		public void GearUp ()
		{
			if (this.configuration.HasRetractibleGear)
				foreach (var wheel in this._wheels)
					this._vehicle.RemoveWheel (wheel.Wheel);
		}
		
		/// <summary>
		/// Applies the forces gathered since the last call over dt, then reads back the wheels. The
		/// engine calls it each frame before it steps.
		/// </summary>
		public void Update (float dt)
		{
			this._mainBody.ApplyImpulse (this._mainBody.Position, this.force * dt);
			this._mainBody.ApplyAngularImpulse (this.torque * dt);
			this.force = Vector3.Zero;
			this.torque = Vector3.Zero;
			bool onGround = false;
			foreach (var wheel in this._wheels)
			{
				wheel.Update (dt);
				onGround |= wheel.IsColliding;
			}
			this.isOnGround = onGround;
		}

		public void ClearShapes ()
		{
			foreach (var weight in this.weightPointDefinitionToBox.Keys)
				weight.PropertyChanged -= this.WeightPoint_PropertyChanged;
			this.weightPointDefinitionToBox.Clear ();
			this.bodies.Clear ();
		}
		
		/// <summary>
		/// Each weight point adds one entry to the compound shape. ClearShapes empties the set
		/// before it is rebuilt.
		/// </summary>
		public void AddShape (WeightPointDefinition weight)
		{
			var entry = new CompoundShapeEntry (new BoxShape (weight.Dimensions.X, weight.Dimensions.Y, weight.Dimensions.Z), weight.LocalPosition, weight.Mass);
			this.bodies.Add (entry);
			this.weightPointDefinitionToBox[weight] = entry;
			weight.PropertyChanged += this.WeightPoint_PropertyChanged;
		}
		
		public void Render ()
		{
		}
		
		/// <summary>
		/// The value is a percentage of full steering, not an angle: from -100 (full left) to 100
		/// (full right) of each steering wheel's SteeringLimit, in degrees.
		/// </summary>
		public void SetSteeringAngle (float percentage)
		{
			foreach (var wheel in this._wheels)
				if (wheel.Definition.IsSteeringWheel)
					wheel.Wheel.Shape.SteeringAngle = -percentage / 100 * MathHelper.ToRadians (wheel.Definition.SteeringLimit) * (wheel.Definition.InvertSteering ? -1 : 1);
		}

		public void ApplyBrakes (bool state)
		{
			this.isBraking = state;
			foreach (var wheel in this._wheels)
				wheel.Wheel.Brake.IsBraking = state && wheel.Definition.IsAffectedByBrakes;
		}
	
		/// <summary>
		/// Places the aircraft level at position, facing -Z, at rest.
		/// </summary>
		public void ResetPositionAngleAndVelocity (Vector3 position)
		{
			this.ResetPosition (Matrix.CreateTranslation (position), Vector3.Zero, Vector3.Zero);
		}
		
		/// <summary>
		/// Places the aircraft at a position facing at (a point), with the given speed along that
		/// heading.
		/// </summary>
		public void ResetPosition (Vector3 position, Vector3 at, float speed)
		{
			this.ResetPosition (Matrix.CreateWorld (position, Vector3.Normalize (at - position), Vector3.Up), speed);
		}

		public void ResetPosition (Matrix matrix, float speed)
		{
			this.ResetPosition (matrix, matrix.Forward * speed, Vector3.Zero);
		}
		
		/// <summary>
		/// Sets position, linear velocity and angular velocity together, so no leftover motion
		/// carries over.
		/// </summary>
		public void ResetPosition (Matrix matrix, Vector3 velocity, Vector3 angularVelocity)
		{
			this.Transform = matrix;
			this._mainBody.LinearVelocity = velocity;
			this._mainBody.AngularVelocity = angularVelocity;
			this.force = Vector3.Zero;
			this.torque = Vector3.Zero;
		}
	}
}
