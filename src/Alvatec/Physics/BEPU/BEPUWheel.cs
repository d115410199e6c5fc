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
			set
			{
			}
		}

		public BEPUphysics.Vehicle.Wheel Wheel
		{
			set
			{
			}
		}

		public Matrix Transform
		{
			set
			{
			}
		}

		public BEPUWheel(WheelDefinition param, Vector3 attachmentPoint)
		{
        }

		public void Update(float dt)
		{
		}

		internal void Render()
		{
		}

		public bool IsColliding
		{
			get;
		}

        private bool skidding;

        public bool IsSkidding
        {
            set
			{
			}
        }

        /// <summary>
        /// Opaque object handed back through Tag. This class never interprets it.
        /// </summary>
        private object physicsTag;

        public object Tag
        {
			set
			{
			}
        }
	}
}
