/*
 * Holds the saved settings of a wing part and runs the aerodynamics of one wing section.
 * WingPartDefinition is a plain data record, serialized through both data-contract and protobuf
 * attributes, whose two lift tables are sorted by flap deflection whenever they are assigned. A
 * WingSection is stepped in a fixed order: UpdateSection turns the section's point velocity, the
 * wind and the prop wash into airflow, angle of attack and sideslip; UpdateLiftAndDrag passes
 * these with twist and control deflection to its airfoil and stores scaled lift and drag;
 * ApplyForces adds those forces to the aircraft physics at the section position. Each step reads
 * fields the previous one wrote, so running them out of order uses stale values.
 */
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
    /// The ProtoMember numbers are each property's identity on the wire, so renumbering or reusing
    /// one makes saved definitions load into the wrong properties. The bool members use IsRequired
    /// so protobuf-net writes them even when false instead of omitting the default.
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

        [DataMember, ProtoMember(1)]
        public string Name
        { 
            get { return name; } set { name = value; }
        }
        [DataMember, ProtoMember(2, IsRequired = true)]
        public bool UseLiftTable
        { 
            get { return useLiftTable; } set { useLiftTable = value; }
        }

        public WingPartDefinition()
        {
        }

        [DataMember, ProtoMember(3)]
        public int InnerSectionCount 
		{ 
			get { return _innerSectionCount; } set { _innerSectionCount = value; }
		}

		[DataMember, ProtoMember(4)]
        public eSections ControlSurface 
		{
            get { return _controlSurface; } set { _controlSurface = value; }
		}

		[DataMember, ProtoMember(5, IsRequired = true)]
        public bool InverseControls 
		{ 
			get { return _inverseControls; } set { _inverseControls = value; }
		}

		[DataMember, ProtoMember(6)]
        public double LiftMultiplier 
		{ 
			get { return _liftMultiplier; } set { _liftMultiplier = value; }
		}

		[DataMember, ProtoMember(7)]
		public double ControlLimiterReferenceSpeed 
		{ 
			get { return _controlLimiterReferenceSpeed; } set { _controlLimiterReferenceSpeed = value; }
		}

		[DataMember, ProtoMember(8)]
		public double Start 
		{ 
			get { return _start; } set { _start = value; }
		}

		[DataMember, ProtoMember(9)]
		public double End 
		{ 
			get { return _end; } set { _end = value; }
		}

		[DataMember, ProtoMember(10)]
		public double TipTwist 
		{ 
			get { return _tipTwist; } set { _tipTwist = value; }
		}

		[DataMember, ProtoMember(11)]
		public double RootTwist 
		{ 
			get { return _rootTwist; } set { _rootTwist = value; }
		}

		[DataMember, ProtoMember(12)]
		public double TipThickness 
		{ 
			get { return _tipThickness; } set { _tipThickness = value; } 
		}

		[DataMember, ProtoMember(13)]
		public double RootThickness 
		{ 
			get { return _rootThickness; } set { _rootThickness = value; }
		}

		[DataMember, ProtoMember(14)]
		public double TipCamber 
		{ 
			get { return _tipCamber; } set { _tipCamber = value; }
		}

		[DataMember, ProtoMember(15)]
		public double RootCamber 
		{ 
			get { return _rootCamber; } set { _rootCamber = value; }
		}

		[DataMember, ProtoMember(16)]
		public double Chord 
		{ 
			get { return _chord; } set { _chord = value; }
		}

		[DataMember, ProtoMember(17)]
		public double FlapDragCoeficient 
		{ 
			get { return _flapDragCoeficient; } set { _flapDragCoeficient = value; }
		}

		[DataMember, ProtoMember(18)]
		public List<PartLiftParameters> RootLiftParametersTable 
		{ 
			// Assigning sorts the given list in place, so the caller's own list is reordered too;
			// items added to the list after assignment are not re-sorted.
			get { return _rootLiftParametersTable; } set { _rootLiftParametersTable = value; SortTable(value); }
		}

		[DataMember, ProtoMember(19)]
		public List<PartLiftParameters> TipLiftParametersTable 
		{ 
			get { return _tipLiftParametersTable; } set { _tipLiftParametersTable = value; SortTable(value); }
		}

        [DataMember, ProtoMember(20)]
        public double GroundEffectCoeficient
        {
            get { return groundEffectCoeficient; } set { groundEffectCoeficient = value; }
        }

	    /// <summary>
	    /// Lift tables are kept in ascending flap deflection order, so the first is the clean wing
	    /// and the last the one with the flaps fully down.
	    /// </summary>
	    private void SortTable(List<PartLiftParameters> table)
	    {
	        // A null table is stored as is, with no error. List.Sort is not stable, so two entries
	        // with the same flap deflection may swap places.
	        table?.Sort((a,b) => a.FlapDeflection.CompareTo(b.FlapDeflection));
	    }

        /// <summary>
        /// Enabled has neither DataMember nor ProtoMember, so it is not saved and reads false on a
        /// new or loaded definition until it is set.
        /// </summary>
        public bool Enabled 
        { 
			get { return enabled; } set { enabled = value; }
        }
	}
	
	public class WingSection
	{
		protected eSections _Section;

		private bool _Enabled;

		private bool renderSectionData;

		private float _LiftScale;

		private float _DragScale;

		/// <summary>
		/// _AngleOfAttack and _LocalVelocity are written by CalculateAngleOfAttack and read by
		/// UpdateLiftAndDrag; ApplyForces reads _LocalVelocity again.
		/// </summary>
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
            get { return index; } set { index = value; }
        }
        
        public eSections Section
        {
            get { return _Section; } set { _Section = value; }
        }

        public double SectionRatio
        {
            get { return sectionRatio; } set { sectionRatio = value; }
        }
        public bool Enabled
        {
            get { return _Enabled; } set { _Enabled = value; }
        }
        public bool RenderSectionData
        {
            set { }
        }
        public float LiftScale 
		{ 
			get { return _LiftScale; } set { _LiftScale = value; } 
		}
		
		public float DragScale 
		{ 
			get { return _DragScale; } set { _DragScale = value; } 
		}
		
		public float AngleOfAttack 
		{ 
            get { return _AngleOfAttack; } set { _AngleOfAttack = value; }
		}
		
		public float LiftCoef 
		{ 
            get { return _LiftCoef; } set { _LiftCoef = value; }
		}
		
		public float LiftForce 
		{ 
			get { return currentLiftForce; } set { currentLiftForce = value; } 
		}
		
		public float CurrentDragForce 
		{
			get { return _currentDragForce; } set { _currentDragForce = value; }
		}

		public Vector3 Position 
		{ 
            get; set; 
		}
		
		public float Surface 
		{ 
			get { return _Surface; } set { _Surface = value; } 
		}
		
		public float LocalVelocity 
		{ 
			get { return _LocalVelocity; } set { _LocalVelocity = value; } 
		}
		
		public Vector3 SectionWorldVelocityVector 
		{ 
            set { } 
		}
		
		public Matrix LocalMatrix 
		{ 
            get; set; 
		}
		
		public Matrix LocalMatrixTranspose 
		{ 
            get; set; 
		}
		
		public float DragCoeficientConstant 
		{ 
            get { return dragCoefConstant; } set { dragCoefConstant = value; } 
		}
		
		public double Twist 
		{ 
            get { return twistAngle; } set { twistAngle = value; } 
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
			get { return flapDragCoeficient; } set { flapDragCoeficient = value; } 
		}
		
		public bool InverseControls 
		{ 
			get { return inverseControls; } set { inverseControls = value; } 
		}
		
		public eSections ControlSurfaceType 
		{ 
			get { return controlSurfaceType; } set { controlSurfaceType = value; } 
		}
		
		public double AileronAngle 
		{ 
			get { return aileronAngle; } set { aileronAngle = value; } 
		}

		public WingPartDefinition ParentPartDefinition
		{ 
			get { return parentPartDefinition; } set { parentPartDefinition = value; } 
		}
		
		public PartLiftParameters LiftParameters 
		{ 
			get { return _LiftParameters; } set { _LiftParameters = value; } 
		}
		
		public PartLiftParameters DragParameters 
		{ 
			get { return _DragParameters; } set { _DragParameters = value; } 
		}

        public float DebugVectorSize
        {
            set { }
        }

        public ControlSurface ControlSurface
        { 
			get { return controlSurface; } set { controlSurface = value; } 
		}

        public WingSection AttachedSpoiler
        { 
			set {} 
		}

        public IAirfoil Airfoil { get { return _airfoil; } set { _airfoil = value; } }

        /// <summary>
        /// Category only groups these properties under one heading in a PropertyGrid-style editor;
        /// it has no effect on the simulation.
        /// </summary>
        [Category("Wing Parameter")]
        public float WingArea { get { return _wingArea; } set { _wingArea = value; } }

        [Category("Wing Parameter")]
        public float AspectRatio { get { return _aspectRatio; } set { _aspectRatio = value; } }

        [Category("Wing Parameter")]
        public float PropWashFactor 
        {
            get { return propWashFactor; } set { propWashFactor = value; } 
        }
        public float SideSlipAngle
        {
            get { return sideSlipAngle; } set { sideSlipAngle = value; } 
        }

        [Category("Wing Parameter")]
        public float SideSlipScale
        {
            set { }
        }

        public UserAircraft Aircraft 
		{ 
			get { return aircraft; } set { aircraft = value; } 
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
		/// Leaves Airfoil and Aircraft null, both scales at zero and the section disabled, so
		/// Aircraft and Airfoil must be set before the update methods are called, and the section
		/// produces and applies no force until the scales and Enabled are set.
		/// </summary>
		public WingSection() { }
		
		/// <summary>
		/// liftParameters is the section's lift table with the flaps up, dragParameters the one with
		/// its flaps fully down (the same table on a part without flaps): the flap setting moves the
		/// lift from one to the other and adds the flap drag.
		/// </summary>
		public WingSection(Vector3 position, eSections section, PartLiftParameters liftParameters, 				PartLiftParameters dragParameters, UserAircraft aircraft, Wing parentWing)
		{
			Position = position;
			_Section = section;
			_LiftParameters = liftParameters;
			_DragParameters = dragParameters;
			this.aircraft = aircraft;
			this.parentWing = parentWing;
			_Enabled = true;
			// Scales of 1 pass the airfoil's forces through unchanged; a LiftScale of 0.5 would
			// halve the lift stored at the end of UpdateLiftAndDrag.
			_LiftScale = _DragScale = 1;
			_airfoil = new TableAirfoil { ParentSection = this };
		}

		/// <summary>
		/// A plain flap turns the airflow by about half its deflection.
		/// </summary>
		private const float ControlSurfaceEffectiveness = 0.5f;

		
		public void UpdateSection(ref Matrix inverseAircraftTransformation, ref Vector3 wind)
		{
			// The section's own velocity in aircraft axes, less the wind, plus the prop wash that
			// blows back over it.
			var position = Position;
			Vector3 velocity;
			// Position is copied into a local because a property cannot be passed by ref.
			aircraft.Physics.GetLocalPointVelocity(ref position, out velocity);
			// TransformNormal ignores translation, so only the rotation of the inverse aircraft
			// transform turns the world wind into aircraft axes before it is subtracted.
			// Vector3.Forward is -Z in XNA, so a PropWashFactor of 0 removes the wash term and 1
			// adds the full PropWashSpeed along -Z.
			SectionLocalVelocityVector = velocity - Vector3.TransformNormal(wind, inverseAircraftTransformation) + Vector3.Forward * (propWashFactor * aircraft.PropWashSpeed);
			// Must follow the assignment above, because the angles are derived from
			// SectionLocalVelocityVector through Airflow.
			CalculateAngleOfAttack(ref inverseAircraftTransformation);
		}
		
		public Vector3 SectionLocalVelocityVector { get; set; }

		
		/// <summary>
		/// The airflow in section axes: chord forward along -Z, lift normal along +Y, span along X.
		/// </summary>
		private Vector3 Airflow
		{
			// The velocity is negated because the air moves past the section opposite to the
			// section's own motion. Using the transpose as the inverse of LocalMatrix holds only
			// while LocalMatrix is a pure rotation.
			get { return Vector3.TransformNormal(-SectionLocalVelocityVector, LocalMatrixTranspose); }
		}

		private void CalculateAngleOfAttack(ref Matrix inverseAircraftTransformation)
		{
			var flow = Airflow;
			// Example: a flow of (0, 1, 10) gives atan2(1, 10), about 5.7 degrees; air coming from
			// below the chord, with positive Y, gives a positive angle.
			_AngleOfAttack = MathHelper.ToDegrees((float)Math.Atan2(flow.Y, flow.Z));
			// Sideslip sets the spanwise X part against the same chord part Z, so it is zero when
			// the flow has no spanwise component.
			sideSlipAngle = MathHelper.ToDegrees((float)Math.Atan2(flow.X, flow.Z));
			// The speed leaves out the spanwise X part, so only chord-plane flow makes lift: a
			// flow of (2, 3, 4) gives 5, not about 5.4.
			_LocalVelocity = (float)Math.Sqrt(flow.Y * flow.Y + flow.Z * flow.Z);
		}
		
		public void UpdateLiftAndDrag()
		{
			// Ailerons, elevators and rudders bend the airflow; flaps switch the lift table.
			float deflection = controlSurface == null ? 0 : controlSurface.AileronAngle;
			// InverseControls mirrors the deflection, so a control surface at 15 gives -15 on this
			// section.
			aileronAngle = inverseControls ? -deflection : deflection;
			bool isFlap = controlSurfaceType == eSections.Flaps;
			// Example: angle of attack 4, twist 2 and an aileron at 10 give the airfoil 4 + 2 + 10
			// * 0.5 = 11; on a flap section the same input gives 6, with a FlapAngle of 10.
			_airfoil.AngleOfAttack = _AngleOfAttack + twistAngle + (isFlap ? 0 : aileronAngle * ControlSurfaceEffectiveness);
			_airfoil.FlapAngle = isFlap ? aileronAngle : 0;
			_airfoil.Velocity = _LocalVelocity;
			_airfoil.Area = _Surface;
			_airfoil.AspectRatio = _aspectRatio;
			_airfoil.UpdateLift();
			_airfoil.UpdateDrag();
			// The coefficient is stored as the airfoil computed it, while the two forces below are
			// multiplied by LiftScale and DragScale.
			_LiftCoef = (float)_airfoil.LiftCoeficient;
			currentLiftForce = (float)_airfoil.LiftForce * _LiftScale;
			_currentDragForce = (float)_airfoil.DragForce * _DragScale;
		}
		
		internal void ApplyForces()
		{
			// The early return also keeps the division below from dividing by a zero chord-plane
			// speed. A disabled section still computes its forces in UpdateLiftAndDrag but never
			// applies them.
			if (!_Enabled || _LocalVelocity <= 0) return;
			// Drag acts along the airflow and lift across it, in the section's chord plane.
			var flow = Airflow;
			// along is the unit airflow direction in the chord plane, with the spanwise part
			// dropped as in CalculateAngleOfAttack.
			var along = new Vector3(0, flow.Y, flow.Z) / _LocalVelocity;
			// across is along turned 90 degrees in the Y-Z plane: a flow straight along the chord,
			// (0, 0, 1), gives a lift direction of (0, 1, 0), and (0, 0.6, 0.8) gives (0, 0.8,
			// -0.6), still perpendicular.
			var across = new Vector3(0, along.Z, -along.Y);
			// LocalMatrix turns the section-axis force back into aircraft axes; positive drag
			// points downstream with the air and positive lift along across.
			var force = Vector3.TransformNormal(across * currentLiftForce + along * _currentDragForce, LocalMatrix);
			var position = Position;
			aircraft.Physics.AddLocalForceAtLocalPosition(ref force, ref position);
		}
		
		internal void Render() { }
	}
}
