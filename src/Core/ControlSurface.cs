/*
 * Moves each configured control surface toward an angle computed from the flight command axes or
 * the aircraft's flaps angle. ControlSurfaceManager builds one ControlSurface per definition in
 * the aircraft configuration, and each surface reads the manager's FlightCommands through its
 * manager reference. On Update the manager steps every surface in turn. Each surface computes a
 * target, hands it to a FloatInterpolator that limits how fast the angle changes, and stores the
 * resulting angle and its fraction of MaxDeflection.
 */
using System;
using Microsoft.Xna.Framework;
using System.Runtime.Serialization;
using ProtoBuf;
using Newtonsoft.Json;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	[ProtoContract]
	[DataContract]
	public class ControlSurfaceDefinition
	{
		private eSections controlSurface;
		private int controlResponsiveness;
		private float maxDeflection;
		private float trimMaxDeflection;

		/// <summary>
		/// The ProtoMember tags 1 to 4 fix the binary layout, so renumbering them would misread
		/// data already serialized with these tags.
		/// </summary>
		[DataMember]
		[ProtoMember (1)]
		public eSections ControlSurface {
            get { return controlSurface; }
            set
            {
                controlSurface = value;
            }
		}
		
		[DataMember]
		[ProtoMember (2)]
		public int ControlResponsiveness {
            get { return controlResponsiveness; }
            set
            {
                controlResponsiveness = value;
            }
		}
		
		[DataMember]
		[ProtoMember (3)]
		public float MaxDeflection {
            get { return maxDeflection; }
            set
            {
                maxDeflection = value;
            }
		}
		
		[DataMember]
		[ProtoMember (4)]
		public float TrimMaxDeflection {
            get { return trimMaxDeflection; }
            set
            {
                trimMaxDeflection = value;
            }
		}
	}
}

namespace Alvatec.InfiniteRunway.Core
{
	public class ControlSurface
	{
		protected float _AileronAngle;
		protected FloatInterpolator _AileronAngleInterpolator;
		private ControlSurfaceManager manager;
		private ControlSurface trimSurface;
		private ControlSurfaceDefinition definition;
		private AircraftBase aircraft;

		public ControlSurfaceDefinition Definition {
            get { return definition; }
            set
            {
                definition = value;
            }
		}

		public float AileronAnglePercent {
			get;
			private set;
		}
		
		public float TargetAileronAngle {
			get;
			private set;
		}
		
		public AircraftBase Aircraft {
            get { return aircraft; }
            set
            {
                aircraft = value;
            }
		}

		/// <summary>
		/// The getter returns the current, interpolated angle, but the setter only changes the
		/// interpolator's target, so a read straight after a write still gives the old angle.
		/// Update also overwrites the target for every section in its switch.
		/// </summary>
		public float AileronAngle {
            get { return _AileronAngle; }
            set
            {
                _AileronAngleInterpolator.Target = value;
            }
		}
		
		public void SetAileronAngleImmediate (float aileronAngle)
		{
			// This sets the current angle, the interpolator's value and its target together, so
			// the surface jumps with no travel.
			_AileronAngle = _AileronAngleInterpolator.Value = _AileronAngleInterpolator.Target = aileronAngle;
		}
		
		public ControlSurface (ControlSurfaceManager manager, ControlSurfaceDefinition definition, AircraftBase aircraft)
		{
			this.manager = manager;
			this.definition = definition;
			this.aircraft = aircraft;
			// ControlResponsiveness is the surface's travel in degrees per second.
			_AileronAngleInterpolator = new FloatInterpolator(0, definition.ControlResponsiveness);
		}
		
		public void Update (double dt)
		{
			// Roll, pitch and yaw move their surface over its full travel, the trim adds up to its own
			// travel; flaps follow the selected flaps setting.
			var commands = manager.FlightCommands;
			// Sections not listed keep whatever target was last set, because TargetAileronAngle is
			// left alone for them.
			switch (definition.ControlSurface)
			{
				case eSections.Aileron:
					// For example, a roll axis of 0.5, MaxDeflection 20, an aileron trim axis of
					// 0.2 and TrimMaxDeflection 5 give a target of 0.5 × 20 + 0.2 × 5 = 11. A null
					// FlightCommands or a null axis counts as 0.
					TargetAileronAngle = Axis(commands?.RollAxis) * definition.MaxDeflection + Axis(commands?.AileronTrimAxis) * definition.TrimMaxDeflection;
					break;
				case eSections.Elevator:
					TargetAileronAngle = Axis(commands?.PitchAxis) * definition.MaxDeflection + Axis(commands?.ElevatorTrimAxis) * definition.TrimMaxDeflection;
					break;
				case eSections.Rudder:
					TargetAileronAngle = Axis(commands?.YawAxis) * definition.MaxDeflection + Axis(commands?.RudderTrimAxis) * definition.TrimMaxDeflection;
					break;
				case eSections.Flaps:
					TargetAileronAngle = aircraft.FlapsAngle;
					break;
			}

			_AileronAngleInterpolator.Target = TargetAileronAngle;
			_AileronAngle = _AileronAngleInterpolator.Update((float)dt);
			// This is a fraction, not a percent: 11 of 20 gives 0.55, and with trim it can pass 1.
			// A MaxDeflection of 0 yields 0 instead of dividing by zero.
			AileronAnglePercent = definition.MaxDeflection != 0 ? _AileronAngle / definition.MaxDeflection : 0;
		}

		private static float Axis(FlightCommandAxis axis)
		{
			return axis == null ? 0 : axis.Value;
		}
	}
}

namespace Alvatec.InfiniteRunway.Core
{
	public class ControlSurfaceManager
	{
		private ControlSurface[] controlSurfaces;
		private AircraftBase aircraft;
		private FlightCommands flightCommands;

		public ControlSurface[] ControlSurfaces {
            get { return controlSurfaces; }
            set
            {
                controlSurfaces = value;
            }
		}
		
		public AircraftBase Aircraft {
            get { return aircraft; }
            set
            {
                aircraft = value;
            }
		}
		
		public ControlSurfaceManager (AircraftBase aircraft)
		{
			this.aircraft = aircraft;
			// A configuration with no definitions gives an empty array, so Update and
			// GetControlSurface still work.
			var definitions = aircraft.Configuration.ControlSurfacesDefinitions ?? new ControlSurfaceDefinition[0];
			controlSurfaces = Array.ConvertAll(definitions, d => new ControlSurface(this, d, aircraft));
		}

		/// <summary>
		/// The surface of the given kind, or null when the aircraft has none.
		/// </summary>
		public ControlSurface GetControlSurface (eSections section)
		{
			// Array.Find returns the first match, so a second definition of the same kind is never
			// returned here, though it is still updated.
			return Array.Find(controlSurfaces, s => s.Definition.ControlSurface == section);
		}

		public void Update (double dt)
		{
			// Until FlightCommands is set, every axis reads 0 and the command-driven surfaces move
			// toward zero deflection.
			foreach (var surface in controlSurfaces)
				surface.Update(dt);
		}
		
		public FlightCommands FlightCommands {
            get { return flightCommands; }
            set
            {
                flightCommands = value;
            }
		}

	}
}
