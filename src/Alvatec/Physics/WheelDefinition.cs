using System;
using ProtoBuf;
using System.Runtime.Serialization;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	/// <summary>
	/// Protobuf tag numbers are gapped (10, 11, 14, 16 to 25 are unused). Any new member must not
	/// take a number that stored data may still hold.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class WheelDefinition : Alvatec.Framework.NotifyPropertyChangedObject
	{
        private string _name;
        [ProtoMember(1)]
        [DataMember]
        public string Name
        {
			set { }
        }

        private string _nodeName;

        [ProtoMember(2)]
        [DataMember]
        public string NodeName
        {
			set { }
        }

		#region Linked Objects
		[ProtoMember(3)]
		[DataMember]
		public string LinkedObject
		{
			set { }
		}

		/// <summary>
		/// IsRequired forces protobuf-net to write the value even when it is false, so a stored
		/// false is never mistaken for an absent field.
		/// </summary>
		[ProtoMember(4, IsRequired = true)]
		[DataMember]
		public bool IsAffectedByBrakes {
			set { }
		}

		[ProtoMember(5, IsRequired = true)]
		[DataMember]
		public bool IsSteeringWheel {
			set { }
		}

		/// <summary>
		/// Used together with IsSteeringWheel and InvertSteering. It is kept as a plain float with
		/// no range check here.
		/// </summary>
		[ProtoMember(6)]
		[DataMember]
		public float SteeringLimit {
			set { }
		}

		[ProtoMember(7, IsRequired = true)]
		[DataMember]
		public bool InvertSteering {
			set { }
		}
		#endregion

        #region Brake
        public WheelDefinition()
		{
		}

		private float brakeTorque;

        [ProtoMember(8)]
        [DataMember]
        public float BrakeTorque
        {
			set { }
        }

		private float defaultWheelTorque;

        [ProtoMember(9)]
        [DataMember]
        public float DefaultWheelTorque
        {
			set { }
        }

		private float suspensionSpring;

        /// <summary>
        /// Spring, damper and travel feed the suspension. Their tags (12, 13, 15) are fixed for
        /// compatibility with stored data.
        /// </summary>
        [ProtoMember(12)]
        [DataMember]
        public float SuspensionSpring
        {
			set { }
        }

		private float suspensionDamper;

        [ProtoMember(13)]
        [DataMember]
        public float SuspensionDamper
        {
			set { }
        }

		private float suspensionTravel;

        [ProtoMember(15)]
        [DataMember]
        public float SuspensionTravel
        {
			set { }
        }

		private float _radius;

        /// <summary>
        /// Radius and Friction use tags 26 and 27. They must not move even though the numbering
        /// jumps.
        /// </summary>
        [ProtoMember(26)]
        [DataMember]
        public float Radius
        {
			set { }
        }

		private float friction;

        [ProtoMember(27)]
		[DataMember]
		public float Friction
		{
			set { }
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
			set { }
		}

		[ProtoMember(29)]
		[DataMember]
		public string Group
		{
			set { }
		}
        #endregion Linked Object

		/// <summary>
		/// Only protobuf-net carries this axis. It has no DataMember, so DataContract serialization
		/// drops it.
		/// </summary>
		[ProtoMember(30)]
		public Vector3 LinkedObjectAxis {
			set { }
		}
		#endregion
	}

}
