/*
 * Holds one wheel's settings: its name and model node, its links to brakes and steering, brake and
 * rolling coefficients, suspension spring, damper and travel, radius, friction and a fallback
 * position. BEPUWheel builds its physics wheel from Radius, the suspension values, BrakeTorque,
 * DefaultWheelTorque and Friction. The aircraft systems take the wheel with the smallest
 * Position.Z as the front one and place the taxi light over it.
 */
using System;
using ProtoBuf;
using System.Runtime.Serialization;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	[DataContract]
	[ProtoContract]
	public class WheelDefinition : Alvatec.Framework.NotifyPropertyChangedObject
	{
        private string _name;
        [ProtoMember(1)]
        [DataMember]
        public string Name
        {
			get { return this._name; }
			set { this._name = value; }
        }

        private string _nodeName;

        [ProtoMember(2)]
        [DataMember]
        public string NodeName
        {
			get { return this._nodeName; }
			set { this._nodeName = value; }
        }

		#region Linked Objects
		[ProtoMember(3)]
		[DataMember]
		public string LinkedObject
		{
			get { return this.linkedObject; }
			set { this.linkedObject = value; }
		}

		/// <summary>
		/// IsRequired makes protobuf-net write this flag even when it holds false, which it would
		/// otherwise leave out.
		/// </summary>
		[ProtoMember(4, IsRequired = true)]
		[DataMember]
		public bool IsAffectedByBrakes {
			get { return this.isAffectedByBrakes; }
			set { this.isAffectedByBrakes = value; }
		}

		[ProtoMember(5, IsRequired = true)]
		[DataMember]
		public bool IsSteeringWheel {
			get { return this.isSteeringWheel; }
			set { this.isSteeringWheel = value; }
		}

		[ProtoMember(6)]
		[DataMember]
		public float SteeringLimit {
			get { return this.steeringLimit; }
			set { this.steeringLimit = value; }
		}

		[ProtoMember(7, IsRequired = true)]
		[DataMember]
		public bool InvertSteering {
			get { return this.invertSteering; }
			set { this.invertSteering = value; }
		}
		#endregion

        #region Brake
        /// <summary>
        /// Leaves every setting at its default: null names, false flags and zero numbers.
        /// </summary>
        public WheelDefinition()
		{
		}

		private float brakeTorque;

        /// <summary>
        /// Tag numbers skip 10, 11, 14 and 16 to 25. A stored tag must keep its number, and any new
        /// member needs a number not yet used.
        /// </summary>
        [ProtoMember(8)]
        [DataMember]
        public float BrakeTorque
        {
			get { return this.brakeTorque; }
			set { this.brakeTorque = value; }
        }

		private float defaultWheelTorque;

        [ProtoMember(9)]
        [DataMember]
        public float DefaultWheelTorque
        {
			get { return this.defaultWheelTorque; }
			set { this.defaultWheelTorque = value; }
        }

		/// <summary>
		/// The spring value and the damper value below go straight to BEPU's WheelSuspension as its
		/// stiffness and damping constants.
		/// </summary>
		private float suspensionSpring;

        [ProtoMember(12)]
        [DataMember]
        public float SuspensionSpring
        {
			get { return this.suspensionSpring; }
			set { this.suspensionSpring = value; }
        }

		private float suspensionDamper;

        [ProtoMember(13)]
        [DataMember]
        public float SuspensionDamper
        {
			get { return this.suspensionDamper; }
			set { this.suspensionDamper = value; }
        }

		private float suspensionTravel;

        /// <summary>
        /// BEPUWheel passes this as the suspension's length along Vector3.Down from the attachment
        /// point.
        /// </summary>
        [ProtoMember(15)]
        [DataMember]
        public float SuspensionTravel
        {
			get { return this.suspensionTravel; }
			set { this.suspensionTravel = value; }
        }

		private float _radius;

        [ProtoMember(26)]
        [DataMember]
        public float Radius
        {
			get { return this._radius; }
			set { this._radius = value; }
        }

		private float friction;

        /// <summary>
        /// BEPUWheel passes this single value as both coefficients of its sliding friction.
        /// </summary>
        [ProtoMember(27)]
		[DataMember]
		public float Friction
		{
			get { return this.friction; }
			set { this.friction = value; }
		}

		#region Position
		private string linkedObject;
		private bool isAffectedByBrakes;
		private bool isSteeringWheel;
		private float steeringLimit;
		private bool invertSteering;
		private bool disablePhysicsSynchronization;
		private string group;

		[ProtoMember(28, IsRequired = true)]
		[DataMember]
		public bool DisablePhysicsSynchronization
		{
			get { return this.disablePhysicsSynchronization; }
			set { this.disablePhysicsSynchronization = value; }
		}

		[ProtoMember(29)]
		[DataMember]
		public string Group
		{
			get { return this.group; }
			set { this.group = value; }
		}
        #endregion Linked Object

		private Vector3 linkedObjectAxis;

		/// <summary>
		/// Only protobuf-net writes this axis; it has no DataMember, so the DataContract serializer
		/// leaves it out.
		/// </summary>
		[ProtoMember(30)]
		public Vector3 LinkedObjectAxis {
			get { return this.linkedObjectAxis; }
			set { this.linkedObjectAxis = value; }
		}

		/// <summary>
		/// Top of the suspension in the aircraft's local axes, for an aircraft whose model has no
		/// node named NodeName (or no model).
		/// </summary>
		[ProtoMember(31)]
		[DataMember]
		public Vector3 Position { get; set; }
		#endregion
	}

}
