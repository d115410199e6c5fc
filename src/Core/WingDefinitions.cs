using System;

using System.Collections.Generic;
using System.ComponentModel;


using Microsoft.Xna.Framework;
using BEPUphysics.MathExtensions;

using System.Xml.Serialization;


using ProtoBuf;

using Alvatec.Framework;

using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Carries both DataContract and ProtoContract, so every persisted member needs both DataMember
    /// and a unique ProtoMember number.
    /// </summary>
    [DataContract, ProtoContract]
    public class WingPartDefinition : NotifyPropertyChangedObject
    {
        private int _innerSectionCount;

		private eSections _controlSurface;

		private bool _inverseControls;

		private double _liftMultiplier;

		private double _controlLimiterReferenceSpeed;

		private double _start;

		private double _end;

		private double _tipTwist;
		
        private double _rootTwist;

		private double _tipThickness;

		private double _rootThickness;

		private double _tipCamber;

		private double _rootCamber;

		private double _chord;
		
		private double _flapDragCoeficient;

		private List<PartLiftParameters> _rootLiftParametersTable;

		private List<PartLiftParameters> _tipLiftParametersTable;

        private double groundEffectCoeficient;

        private bool enabled;

        private string name;

        private bool useLiftTable;

        /// <summary>
        /// Protobuf field numbers identify members in stored data; renumbering or reusing one
        /// breaks reading definitions saved earlier.
        /// </summary>
        [DataMember, ProtoMember(1)]
        public string Name
        { 
            set {}
        }
        /// <summary>
        /// IsRequired makes protobuf-net always write this flag, so a stored false is kept rather
        /// than left out as the default value.
        /// </summary>
        [DataMember, ProtoMember(2, IsRequired = true)]
        public bool UseLiftTable
        { 
            set {}
        }

        /// <summary>
        /// Serializers need a parameterless constructor to create the instance before filling its
        /// members.
        /// </summary>
        public WingPartDefinition()
        {
        }

        [DataMember, ProtoMember(3)]
        public int InnerSectionCount 
		{ 
			set {}
		}

		[DataMember, ProtoMember(4)]
        public eSections ControlSurface 
		{
            set {}
		}

		/// <summary>
		/// IsRequired keeps a false value in the stream instead of dropping it as the default, so a
		/// reader sees the flag explicitly.
		/// </summary>
		[DataMember, ProtoMember(5, IsRequired = true)]
        public bool InverseControls 
		{ 
			set {}
		}

		[DataMember, ProtoMember(6)]
        public double LiftMultiplier 
		{ 
			set {}
		}

		[DataMember, ProtoMember(7)]
		public double ControlLimiterReferenceSpeed 
		{ 
			set{}
		}

		[DataMember, ProtoMember(8)]
		public double Start 
		{ 
			set {}
		}

		[DataMember, ProtoMember(9)]
		public double End 
		{ 
			set {}
		}

		[DataMember, ProtoMember(10)]
		public double TipTwist 
		{ 
			set {}
		}

		[DataMember, ProtoMember(11)]
		public double RootTwist 
		{ 
			set {}
		}

		[DataMember, ProtoMember(12)]
		public double TipThickness 
		{ 
			set {} 
		}

		[DataMember, ProtoMember(13)]
		public double RootThickness 
		{ 
			set {}
		}

		[DataMember, ProtoMember(14)]
		public double TipCamber 
		{ 
			set {}
		}

		[DataMember, ProtoMember(15)]
		public double RootCamber 
		{ 
			set {}
		}

		[DataMember, ProtoMember(16)]
		public double Chord 
		{ 
			set {}
		}

		[DataMember, ProtoMember(17)]
		public double FlapDragCoeficient 
		{ 
			set {}
		}

		[DataMember, ProtoMember(18)]
		public List<PartLiftParameters> RootLiftParametersTable 
		{ 
			set {}
		}

		[DataMember, ProtoMember(19)]
		public List<PartLiftParameters> TipLiftParametersTable 
		{ 
			set {}
		}

        [DataMember, ProtoMember(20)]
        public double GroundEffectCoeficient
        {
            set { }
        }

	    /// <summary>
	    /// Lift tables are kept in ascending Alpha order, so lookups that walk or interpolate along
	    /// a table can rely on neighbouring entries bracketing an angle of attack.
	    /// </summary>
	    private void SortTable(List<PartLiftParameters> table)
	    {
	        // Alpha is cast to float before comparing, so entries that differ only below float
	        // precision count as equal and their relative order is not guaranteed, since List.Sort
	        // is not stable.
	        table.Sort((a,b) => ((float)a.Alpha).CompareTo((float)b.Alpha));
	    }

        /// <summary>
        /// No DataMember or ProtoMember attribute, so this flag is not part of the serialized
        /// definition.
        /// </summary>
        public bool Enabled 
        { 
			set {}
        }
	}
	
	/// <summary>
	/// One slice of a wing that holds its own aerodynamic state: angle of attack, lift coefficient,
	/// drag force, local velocity and control surface.
	/// </summary>
	public class WingSection
	{
		protected eSections _Section;

		private bool _Enabled;

		private bool renderSectionData;

		private float _LiftScale;

		private float _DragScale;

		protected float _AngleOfAttack;

		protected float _LiftCoef;

		protected float _currentDragForce;

		protected float _Surface;

		protected float _LocalVelocity;

		private double _camber;

		private double _thickness;

		protected PartLiftParameters _LiftParameters;
		
		protected PartLiftParameters _DragParameters;

        private float debugVectorSize;

        private IAirfoil _airfoil;

        private float _wingArea;
        private float _aspectRatio;

        private float propWashFactor;

        private float sideSlipAngle;

        private float sideSlipScale;


        public int Index
        {
            set { }
        }
        
        public eSections Section
        {
            set { }
        }

        public double SectionRatio
        {
            set { }
        }
        public bool Enabled
        {
            set { }
        }
        public bool RenderSectionData
        {
            set { }
        }
        public float LiftScale 
		{ 
			set {} 
		}
		
		public float DragScale 
		{ 
			set {} 
		}
		
		public float AngleOfAttack 
		{ 
            set { }
		}
		
		public float LiftCoef 
		{ 
            set { }
		}
		
		public float LiftForce 
		{ 
			set { } 
		}
		
		public float CurrentDragForce 
		{
			set { }
		}

		public Vector3 Position 
		{ 
            set { } 
		}
		
		public float Surface 
		{ 
			set {} 
		}
		
		public float LocalVelocity 
		{ 
			set {} 
		}
		
		public Vector3 SectionWorldVelocityVector 
		{ 
            set { } 
		}
		
		public Matrix LocalMatrix 
		{ 
            set { } 
		}
		
		public Matrix LocalMatrixTranspose 
		{ 
            set { } 
		}
		
		public float DragCoeficientConstant 
		{ 
            set { } 
		}
		
		public double Twist 
		{ 
            set { } 
		}
		
		public double Camber 
		{ 
			set {} 
		}
		
		public double XRotationAngle 
		{ 
			set {} 
		}
		
		public double YRotationAngle 
		{ 
			set {} 
		}
		
		public double ZRotationAngle 
		{ 
			set {} 
		}
		
		public double Thickness 
		{ 
			set {} 
		}

		public double FlapDragCoeficient 
		{ 
			set {} 
		}
		
		public bool InverseControls 
		{ 
			set {} 
		}
		
		public eSections ControlSurfaceType 
		{ 
			set {} 
		}
		
		public double AileronAngle 
		{ 
			set {} 
		}

		public WingPartDefinition ParentPartDefinition
		{ 
			set {} 
		}
		
		public PartLiftParameters LiftParameters 
		{ 
			set { } 
		}
		
		public PartLiftParameters DragParameters 
		{ 
			set { } 
		}

        public float DebugVectorSize
        {
            set { }
        }

        public ControlSurface ControlSurface
        { 
			set {} 
		}

        public WingSection AttachedSpoiler
        { 
			set {} 
		}

        public IAirfoil Airfoil { set { } }

        /// <summary>
        /// The Category attribute groups these values under one heading in property-grid editors.
        /// </summary>
        [Category("Wing Parameter")]
        public float WingArea { set { } }

        [Category("Wing Parameter")]
        public float AspectRatio { set { } }

        [Category("Wing Parameter")]
        public float PropWashFactor 
        {
            set { } 
        }
        public float SideSlipAngle
        {
            set { } 
        }

        [Category("Wing Parameter")]
        public float SideSlipScale
        {
            set { }
        }

        public UserAircraft Aircraft 
		{ 
			set {} 
		}
		
		private int index;
		
		private double twistAngle;
		
		private double yRotationAngle;
		
		private float dragCoefConstant;
		
		private double xRotationAngle;
		
		private double zRotationAngle;
		
		private double sectionRatio;
		
		private float currentLiftForce;
		
		private Wing parentWing;

		private double flapDragCoeficient;

		private bool inverseControls;

		private eSections controlSurfaceType;

        private double aileronAngle;

        private WingPartDefinition parentPartDefinition;

        private ControlSurface controlSurface;

        private WingSection attachedSpoiler;

		private UserAircraft aircraft;
		
		/// <summary>
		/// Parameterless form for creating a section without the position, lift tables, aircraft
		/// and parent wing the other constructor takes.
		/// </summary>
		public WingSection() { }
		
		public WingSection(Vector3 position, eSections section, PartLiftParameters liftParameters, 				PartLiftParameters dragParameters, UserAircraft aircraft, Wing parentWing)
		{ }

		
		/// <summary>
		/// Takes the inverse aircraft transform and wind by ref so Matrix and Vector3 structs are
		/// not copied on each update.
		/// </summary>
		public void UpdateSection(ref Matrix inverseAircraftTransformation, ref Vector3 wind) { }
		
		public Vector3 SectionLocalVelocityVector { set { } }

		
		private void CalculateAngleOfAttack(ref Matrix inverseAircraftTransformation) { }
		
		public void UpdateLiftAndDrag() { }
		
		internal void ApplyForces() { }
		
		internal void Render() { }
	}
}
