/*
 * A serializable description of one wing or fin half: its placement, rotation angles in degrees,
 * span, area, drag coefficient and list of parts. Wing reads these to build its sections and
 * listens to PropertyChanged. This class raises that event only when a part added through
 * AddWingPartDefinition changes; setting its own properties raises nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using ProtoBuf;

namespace Alvatec.InfiniteRunway.Core
{
    [ProtoContract]
    [DataContract]
    public class WingDefinition : NotifyPropertyChangedObject
    {
        private double _span;
        private bool _isLeftSide;
        private double _xRotationAngle, _yRotationAngle, _zRotationAngle;
        private double _area;
        private double _dragCoeficient;

		private string _airfoilTypeName;

        public WingDefinition() { }

		private List<WingPartDefinition> _wingPartDefinitions = new List<WingPartDefinition>();

	    [ProtoMember(1)]
		[DataMember]
		public Vector3 LocalPositionInMeters { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public double Span { get { return _span; } set { _span = value; } }

        /// <summary>
        /// IsRequired makes protobuf-net write the flag even when it is false.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        [DataMember]
        public bool IsLeftSide { get { return _isLeftSide; } set { _isLeftSide = value; } }

        [DataMember]
        [ProtoMember(4)]
        public double XRotationAngle { get { return _xRotationAngle; } set { _xRotationAngle = value; } }

        [ProtoMember(5)]
        [DataMember]
        public double YRotationAngle { get { return _yRotationAngle; } set { _yRotationAngle = value; } }

        [ProtoMember(6)]
        [DataMember]
        public double ZRotationAngle { get { return _zRotationAngle; } set { _zRotationAngle = value; } }

        [ProtoMember(7)]
        [DataMember]
        public double Area { get { return _area; } set { _area = value; } }

        [ProtoMember(8)]
        [DataMember]
        public double DragCoeficient { get { return _dragCoeficient; } set { _dragCoeficient = value; } }
        private string _name;

        [ProtoMember(9)]
        [DataMember]
        public string Name{
            get { return _name; }
            set { _name = value;} }

        [ProtoMember(10)]
        [DataMember]
        public string AirfoilTypeName { get { return _airfoilTypeName; } set { _airfoilTypeName = value; } }

        [DataMember]
        [ProtoMember(11)]
        public WingPartDefinition[] WingPartDefinitions
        {
            get
            {
                // Each read returns a new array, so editing that array leaves the definition
                // unchanged; changes go through the setter or AddWingPartDefinition.
                return _wingPartDefinitions.ToArray();
            }
            set
            {
                // A null array throws here, and parts assigned this way, as on deserialization,
                // get no change subscription; only AddWingPartDefinition attaches one.
                _wingPartDefinitions = new List<WingPartDefinition>(value);
            }
        }

        internal void AddWingPartDefinition(WingPartDefinition definition)
        {
            // The setter rebuilds the list from the array that Push returns, and the handler is
            // then attached to the list's last entry.
            WingPartDefinitions = WingPartDefinitions.Push(definition);
			_wingPartDefinitions.Last().PropertyChanged += WingPartDefinitionPropertyChanged;
		}

	    private void WingPartDefinitionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	    {
		    // Any part change is re-raised as two notifications with this definition as sender;
		    // Wing ignores the name and rebuilds its sections on each one.
		    if (PropertyChanged != null)
		    {
			    PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("AirfoilTypeName"));
			    PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("AddSubdivisionFromJson"));
		    }
	    }
    }
}
