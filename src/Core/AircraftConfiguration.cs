using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Alvatec.Physics;
using ProtoBuf;
using System.Runtime.Serialization;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Aircraft configuration.
	/// </summary>
	[ProtoContract]
	[DataContract]
	public class AircraftConfiguration : NotifyPropertyChangedObject
	{
		/// <summary>
		/// Sets the name of the model.
		/// </summary>
		/// <value>The name of the model.</value>
		[ProtoMember(1), DataMember]
		public string FullName { get; set; }

		/// <summary>
		/// Set the manufacturer of the aircraft model.
		/// </summary>
		/// <value>The manufacturer of the aircraft.</value>
		[DataMember, ProtoMember(2)]
		public string Make { get; set; }

		/// <summary>
		/// Sets the model designation.
		/// </summary>
		/// <value>The model designation.</value>
		[ProtoMember(3), DataMember]
		public string Model { get; set; }

		/// <summary>
		/// Set the year of introduction
		/// </summary>
		/// <value>The year of introduction of this model</value>
		[DataMember, ProtoMember(4)]
		public int Year { get; set; }

		/// <summary>
		/// Sets the author of the model.
		/// </summary>
		/// <value>The author.</value>
		[DataMember, ProtoMember(5)]
		public string Author { get; set; }

		/// <summary>
		/// Sets the copyright notice, if any.
		/// </summary>
		/// <value>The copyright notice.</value>
		[ProtoMember(6), DataMember]
		public string Copyright { get; set; }

		/// <summary>
		/// Radius of the aircraft's bounding sphere.
		/// </summary>
		/// <value>The bounding radius.</value>
		[DataMember, ProtoMember(7)]
		public float BoundingRadius { get; set; }

		/// <summary>
		/// The aircraft's ID.
		/// </summary>
		/// <value>The ID.</value>
		[DataMember, ProtoMember(8)]
		public Guid ID { get; set; }

		/// <summary>
		/// Gets or sets the final approach reset speed.
		/// </summary>
		/// <value>The final approach reset speed.</value>
		[ProtoMember(9), DataMember]
		public float FinalApproachResetSpeed { get; set; }

		/// <summary>
		/// Gets or sets the cruise reset speed.
		/// </summary>
		/// <value>The cruise reset speed.</value>
		[ProtoMember(10), DataMember]
		public float CruiseResetSpeed { get; set; }

		/// <summary>
		/// Gets or sets the force ignore point.
		/// </summary>
		/// <value>The force ignore point.</value>
		[ProtoMember(11), DataMember]
		public float ForceIgnorePoint { get; set; }

		/// <summary>
		/// List of wings
		/// </summary>
		/// <value>The wing definitions.</value>
		[ProtoMember(12), DataMember]
		public WingDefinition[] WingDefinitions { get; set; }

		/// <summary>
		/// List of weight points.
		/// </summary>
		/// <value>The weight point definitions.</value>
		[ProtoMember(13), DataMember]
		public WeightPointDefinition[] WeightPointDefinitions { get; set; }

		/// <summary>
		/// Gets or sets the wheel definitions.
		/// </summary>
		/// <value>The wheel definitions.</value>
		[ProtoMember(14), DataMember]
		public WheelDefinition[] WheelDefinitions { get; set; }

		/// <summary>
		/// Gets or sets the control surfaces definitions.
		/// </summary>
		/// <value>The control surfaces definitions.</value>
		[ProtoMember(15), DataMember]
		public ControlSurfaceDefinition[] ControlSurfacesDefinitions { get; set; }

		/// <summary>
		/// Gets or sets the states of the flaps.
		/// </summary>
		/// <value>The flaps states.</value>
		[ProtoMember(16), DataMember]
		public float[] FlapsStates { get; set; }

		/// <summary>
		/// Gets or sets the index of the final approach flaps state.
		/// </summary>
		/// <value>The index of the final approach flaps.</value>
		[ProtoMember(17), DataMember]
		public int FinalApproachFlapsIndex { get; set; }

		/// <summary>
		/// Gets and sets the fuselage drag coeficient..
		/// </summary>
		/// <value>The fuselage drag coeficient.</value>
		[ProtoMember(18), DataMember]
		public double FuselageDragCoeficient { get; set; }

		/// <summary>
		/// Gets or sets the autopilot definition.
		/// </summary>
		/// <value>The autopilot definition.</value>
		[ProtoMember(19), DataMember]
		public AutopilotDefinition AutopilotDefinition { get; set; }

		/// <summary>
		/// Get or set the engines.
		/// </summary>
		/// <value>The engines.</value>
		[ProtoMember(20), DataMember]
		public EngineDefinition[] EngineDefinitions { get; set; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="AircraftConfiguration"/> has engines.
		/// </summary>
		/// <value><c>true</c> if has engines; otherwise, <c>false</c>.</value>
		public bool HasEngines => EngineDefinitions?.Length > 0;

		/// <summary>
		/// Gets a value indicating whether this <see cref="AircraftConfiguration"/> can use reverse thrust.
		/// </summary>
		/// <value><c>true</c> if has reversers; otherwise, <c>false</c>.</value>
		public bool HasReverseThrust { private set; get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="AircraftConfiguration"/> has configurable weight.
		/// </summary>
		/// <value><c>true</c> if has configurable weight; otherwise, <c>false</c>.</value>
		public bool HasConfigurableWeight => WeightPointDefinitions != null && Array.Exists(WeightPointDefinitions, w => w.IsConfigurable);

		/// <summary>
		/// Sets a value indicating whether this <see cref="AircraftConfiguration"/> has retractible landing gear.
		/// </summary>
		/// <value><c>true</c> if has retractible gear; otherwise, <c>false</c>.</value>
		[ProtoMember(21, IsRequired = true), DataMember]
		public bool HasRetractibleGear { get; set; }

		/// <summary>
		/// An offset for terrain probes when resetting on the ground.
		/// </summary>
		/// <value>The reset altitude offset.</value>
		[ProtoMember(22), DataMember]
		public float ResetAltitudeOffset { get; set; }

		/// <summary>
		/// Force required to crash the aircraft.
		/// </summary>
		/// <value>The crash force.</value>
		[ProtoMember(23), DataMember]
		public float CrashForce { get; set; }

		/// <summary>
		/// Gets or sets the physics model offset.
		/// </summary>
		/// <value>The physics model offset.</value>
		[ProtoMember(24), DataMember]
		public Vector3 PhysicsModelOffset { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Alvatec.InfiniteRunway.Core.AircraftConfiguration"/> has 
		/// animated landing gear.
		/// </summary>
		/// <value><c>true</c> if has animated landing gear; otherwise, <c>false</c>.</value>
		[ProtoMember(25), DataMember]
		public bool HasAnimatedLandingGear { get; set; }

		/// <summary>
		/// Gets or sets the shadow Z offset.
		/// </summary>
		/// <value>The shadow Z offset.</value>
		[ProtoMember(26), DataMember]
		public float ShadowZOffset { get; set; }

		/// <summary>
		/// Sets the shadow X dimension.
		/// </summary>
		/// <value>The size of the shadow x.</value>
		[ProtoMember(27), DataMember]
		public float ShadowSizeX { get; set; }

		/// <summary>
		/// Gets or sets the shadow Z dimension.
		/// </summary>
		/// <value>The size of the shadow z.</value>
		[ProtoMember(28), DataMember]
		public float ShadowSizeZ { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Alvatec.InfiniteRunway.Core.AircraftConfiguration"/> has 
		/// virtual cockpit.
		/// </summary>
		/// <value><c>true</c> if has virtual cockpit; otherwise, <c>false</c>.</value>
		[ProtoMember(29), DataMember]
		public bool HasVirtualCockpit { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Alvatec.InfiniteRunway.Core.AircraftConfiguration"/> has 
		/// an live autopilot.
		/// </summary>
		/// <value><c>true</c> if has autopilot; otherwise, <c>false</c>.</value>
		[ProtoMember(30), DataMember]
		public bool HasAutopilot { get; set; }

		/// <summary>
		/// Gets or sets the name of the sound set.
		/// </summary>
		/// <value>The name of the sound set.</value>
		[ProtoMember(31), DataMember]
		public DefaultSoundSet SoundSet { get; set; }

		/// <summary>
		/// Gets or sets the cockpit camera offset.
		/// </summary>
		/// <value>The cockpit camera offset.</value>
		[ProtoMember(32), DataMember]
		public Vector3 CockpitCameraOffset { get; set; }

		/// <summary>
		/// Gets or sets the type of the aircraft systems.
		/// </summary>
		/// <value>The type of the aircraft systems.</value>
		[ProtoMember(33), DataMember]
		public string AircraftSystemsType { get; set; }

		/// <summary>
		/// This is part of the calculation of nav and anti-collision lights.
		/// </summary>
		/// <value>The lights scale.</value>
		[ProtoMember(34), DataMember]
		public float LightsScale { get; set; }

		/// <summary>
		/// Gets or sets the animation definitions.
		/// </summary>
		/// <value>The animation definitions.</value>
		[ProtoMember(35), DataMember]
		public AnimationDefinitions[] AnimationDefinitions { get; set; }

		/// <summary>
		/// Gets or sets the aircraft cameras.
		/// </summary>
		/// <value>The aircraft cameras.</value>
		[ProtoMember(36), DataMember]
		public AircraftCameraDefinition[] AircraftCameras { get; set; }

		/// <summary>
		/// Gets or sets the maximum take-off weight.
		/// </summary>
		/// <value>The maximum take-off weight.</value>
		[ProtoMember(37), DataMember]
		public float MaxTakeoffWeight { get; set; }

		/// <summary>
		/// Gets or sets the maximum landing weight.
		/// </summary>
		/// <value>The maximum landing weight.</value>
		[ProtoMember(38), DataMember]
		public float MaxLandingWeight { get; set; }

		/// <summary>
		/// Gets or sets the reset pitch offset.
		/// </summary>
		/// <value>The reset pitch offset.</value>
		[ProtoMember(39), DataMember]
		public float ResetPitchOffset { get; set; }

		/// <summary>
		/// Gets or sets the reset trim setting.
		/// </summary>
		/// <value>The reset trim setting.</value>
		[ProtoMember(40), DataMember]
		public float ResetTrimSetting { get; set; }

		/// <summary>
		/// The landing gear drag coeficient
		/// </summary>
		/// <value>The landing gear drag coeficient.</value>
		[ProtoMember(41), DataMember]
		public float LandingGearDragCoeficient { get; set; }

		/// <summary>
		/// Gets or sets the wave drag coefficient.
		/// </summary>
		/// <value>The wave drag coefficient.</value>
		[ProtoMember(42), DataMember]
		public float WaveDragCoefficient { get; set; }

		/// <summary>
		/// Gets or sets the flaps configurations.
		/// </summary>
		/// <value>The flaps configurations.</value>
		[ProtoMember(43), DataMember]
		public FlapsConfiguration[] FlapsConfiguration { get; set; }

		/// <summary>
		/// Gets or sets the type of the spoiler.
		/// </summary>
		/// <value>The type of the spoiler.</value>
		[ProtoMember(44), DataMember]
		public SpoilerType SpoilerType { get; set; }
	}
}
