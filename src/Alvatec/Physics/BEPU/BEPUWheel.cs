using BEPUphysics.Vehicle;
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.Physics.BEPU
{
	/// <summary>
	/// Adapts a BEPUphysics vehicle wheel to the engine-neutral IWheel, using a WheelDefinition for
	/// its settings.
	/// </summary>
	public class BEPUWheel : IWheel
	{
		/// <summary>
		/// Holds the contact state from the previous Update, so GroundContact can be raised on a
		/// change of contact rather than every frame.
		/// </summary>
		private bool lastContactState = false;
		/// <summary>
		/// Starts at zero, so the first Update has no earlier velocity to compare against.
		/// </summary>
		private float lastVelocity = 0;

		private WheelDefinition definition;
		private BEPUphysics.Vehicle.Wheel wheel;

		public event EventHandler<ContactEventArgs> GroundContact;

		public WheelDefinition Definition
		{
			get { return this.definition; }
			set
			{
				this.definition = value;
			}
		}

		public BEPUphysics.Vehicle.Wheel Wheel
		{
			get { return this.wheel; }
			set
			{
				this.wheel = value;
			}
		}

		public Matrix Transform
		{
			get { return this.wheel.Shape.WorldTransform; }
		}

		/// <summary>
		/// attachmentPoint is the top of the suspension in the body's axes, measured from its centre
		/// of mass. As BEPU's WheelBrake takes them, BrakeTorque (braking) and DefaultWheelTorque
		/// (rolling) are friction coefficients against the wheel's load.
		/// </summary>
		public BEPUWheel(WheelDefinition definition, Vector3 attachmentPoint)
		{
			this.definition = definition;
			this.wheel = new BEPUphysics.Vehicle.Wheel(
				new RaycastWheelShape(definition.Radius, Matrix.Identity),
				new WheelSuspension(definition.SuspensionSpring, definition.SuspensionDamper, Vector3.Down, definition.SuspensionTravel, attachmentPoint),
				new WheelBrake(definition.BrakeTorque, definition.DefaultWheelTorque),
				new WheelSlidingFriction(definition.Friction, definition.Friction));
        }

		/// <summary>
		/// Reads back the wheel's contact after the physics steps and raises GroundContact when it
		/// changes.
		/// </summary>
		public void Update(float dt)
		{
			bool colliding = this.wheel.HasSupport;
			if (colliding != this.lastContactState)
			{
				this.lastContactState = colliding;
				this.GroundContact?.Invoke(this, new ContactEventArgs(colliding, this.lastVelocity));
			}
			this.IsColliding = colliding;
			this.skidding = colliding && !this.wheel.SlidingFriction.HasTraction;
			var body = this.wheel.Vehicle?.Body;
			if (body != null)
				this.lastVelocity = (body.LinearVelocity + Vector3.Cross(body.AngularVelocity, this.Transform.Translation - body.Position)).Y;
		}

		internal void Render()
		{
		}

		public bool IsColliding
		{
			get;
			private set;
		}

        private bool skidding;

        public bool IsSkidding
        {
			get { return this.skidding; }
            set
			{
				this.skidding = value;
			}
        }

        /// <summary>
        /// Opaque object handed back through Tag. This class never interprets it.
        /// </summary>
        private object physicsTag;

        public object Tag
        {
			get { return this.physicsTag; }
			set
			{
				this.physicsTag = value;
			}
        }
	}
}
