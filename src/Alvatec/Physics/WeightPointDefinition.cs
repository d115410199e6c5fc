using ProtoBuf;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using System;

namespace Alvatec.Physics
{
	/// <summary>
	/// Serialized both by DataContract and by protobuf-net. The ProtoMember numbers 1 to 8 identify
	/// fields in stored data, so renumbering or reusing one breaks data that was already saved.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class WeightPointDefinition : Alvatec.Framework.NotifyPropertyChangedObject
	{
        /// <summary>
        /// Without a name, the weight point is only identified by its position, dimensions and
        /// mass.
        /// </summary>
        public WeightPointDefinition(Vector3 localPosition, Vector3 dimensions, float mass)
		{
		}

		public WeightPointDefinition(Vector3 localPosition, Vector3 dimensions, float mass, string name)
		{
		}

		/// <summary>
		/// A parameterless constructor is kept so both serializers can create the instance before
		/// they assign members.
		/// </summary>
		public WeightPointDefinition()
		{
		}

		[DataMember]
        [ProtoMember(1)]
        public string Name {
			set { }
		}

		#region Properties
		string name;

        [DataMember]
		[ProtoMember(2)]
        public Vector3 Dimensions
		{
			set
			{
			}
		}

        [DataMember]
		[ProtoMember(3)]
		public Vector3 LocalPosition
		{
			set
			{
			}
		}

        float _mass;

        /// <summary>
        /// Tag 4 is written before DataMember here. Attribute order does not matter, but the tag
        /// number must stay 4.
        /// </summary>
        [ProtoMember(4)]
        [DataMember]
        public float Mass
        {
			set
			{
			}
        }

		bool isConfigurable;

		[DataMember]
		[ProtoMember(5)]
		public bool IsConfigurable
		{
			set { }
		}

		/// <summary>
		/// MaxMass and MinMass bound Mass only for points marked configurable. Nothing here clamps
		/// them.
		/// </summary>
		float maxMass;

		[ProtoMember(6)]
		[DataMember]
		public float MaxMass
		{
			set { }
		}

		float minMass;

		[DataMember]
		[ProtoMember(7)]
		public float MinMass
		{
			set { }
		}

		WeightPointType weightPointType;

        [DataMember]
		[ProtoMember(8)]
		public WeightPointType WeightPointType
		{
			set { }
		}
        #endregion

		/// <summary>
		/// This is a custom add/remove event, so subscriptions go through these accessors rather
		/// than through a compiler-generated field.
		/// </summary>
		public event EventHandler ShapeChanged
        {
            add
			{
            }
			remove
			{
			}
		}

        protected void UpdateWeight()
		{
		}
	}
}
