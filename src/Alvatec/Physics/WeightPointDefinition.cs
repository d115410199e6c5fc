/*
 * Describes a box-shaped mass fixed to the aircraft by its position, size and mass, in a form both
 * the DataContract and protobuf-net serializers read and write. Changing Dimensions, LocalPosition
 * or Mass raises PropertyChanged for "Mass" and then ShapeChanged, so listeners can rebuild what
 * depends on the point; the other properties change without any event. The aircraft systems treat
 * fuel points as tanks, taking MaxMass as the capacity and Mass as the starting load.
 */
using ProtoBuf;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using System;

namespace Alvatec.Physics
{
	[DataContract]
	[ProtoContract]
	public class WeightPointDefinition : Alvatec.Framework.NotifyPropertyChangedObject
	{
        /// <summary>
        /// Sets the fields directly, so building a point raises neither PropertyChanged nor
        /// ShapeChanged.
        /// </summary>
        public WeightPointDefinition(Vector3 localPosition, Vector3 dimensions, float mass)
		{
			this.localPosition = localPosition;
			this.dimensions = dimensions;
			this._mass = mass;
		}

		public WeightPointDefinition(Vector3 localPosition, Vector3 dimensions, float mass, string name)
			: this(localPosition, dimensions, mass)
		{
			this.name = name;
		}

		/// <summary>
		/// Leaves every member at its default value.
		/// </summary>
		public WeightPointDefinition()
		{
		}

		[DataMember]
        [ProtoMember(1)]
        public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

		#region Properties
		string name;
		Vector3 dimensions;
		Vector3 localPosition;
		EventHandler shapeChanged;

        [DataMember]
		[ProtoMember(2)]
        public Vector3 Dimensions
		{
			get { return this.dimensions; }
			set
			{
				this.dimensions = value;
				this.UpdateWeight();
			}
		}

        [DataMember]
		[ProtoMember(3)]
		public Vector3 LocalPosition
		{
			get { return this.localPosition; }
			set
			{
				this.localPosition = value;
				this.UpdateWeight();
			}
		}

        float _mass;

        /// <summary>
        /// MinMass and MaxMass are only stored: this setter takes any value, including one outside
        /// them.
        /// </summary>
        [ProtoMember(4)]
        [DataMember]
        public float Mass
        {
			get { return this._mass; }
			set
			{
				this._mass = value;
				this.UpdateWeight();
			}
        }

		bool isConfigurable;

		[DataMember]
		[ProtoMember(5)]
		public bool IsConfigurable
		{
			get { return this.isConfigurable; }
			set { this.isConfigurable = value; }
		}

		float maxMass;

		[ProtoMember(6)]
		[DataMember]
		public float MaxMass
		{
			get { return this.maxMass; }
			set { this.maxMass = value; }
		}

		float minMass;

		[DataMember]
		[ProtoMember(7)]
		public float MinMass
		{
			get { return this.minMass; }
			set { this.minMass = value; }
		}

		WeightPointType weightPointType;

        [DataMember]
		[ProtoMember(8)]
		public WeightPointType WeightPointType
		{
			get { return this.weightPointType; }
			set { this.weightPointType = value; }
		}
        #endregion

		public event EventHandler ShapeChanged
        {
            add
			{
				this.shapeChanged += value;
            }
			remove
			{
				this.shapeChanged -= value;
			}
		}

        /// <summary>
        /// Reports "Mass" as the changed property whatever changed, including Dimensions and
        /// LocalPosition.
        /// </summary>
        protected void UpdateWeight()
		{
			this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Mass"));
			this.shapeChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
