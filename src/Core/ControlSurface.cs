using Microsoft.Xna.Framework;
using System.Runtime.Serialization;
using ProtoBuf;
using Newtonsoft.Json;
using Microsoft.WindowsAzure;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// protobuf-net and DataContract both describe this type, so both formats must keep the same
	/// members.
	/// </summary>
	[ProtoContract]
	[DataContract]
	public class ControlSurfaceDefinition
	{
		private eSections controlSurface;
		private int controlResponsiveness;
		private float maxDeflection;
		private float trimMaxDeflection;

		/// <summary>
		/// ProtoMember numbers are the protobuf wire tags. Renumbering or reusing one breaks data
		/// that is already stored.
		/// </summary>
		[DataMember]
		[ProtoMember (1)]
		public eSections ControlSurface {
            set
            {
            }
		}
		
		[DataMember]
		[ProtoMember (2)]
		public int ControlResponsiveness {
            set
            {
            }
		}
		
		[DataMember]
		[ProtoMember (3)]
		public float MaxDeflection {
            set
            {
            }
		}
		
		[DataMember]
		[ProtoMember (4)]
		public float TrimMaxDeflection {
            set
            {
            }
		}
	}
}

namespace Alvatec.InfiniteRunway.Core
{
	using Alvatec.InfiniteRunway.Physics;
	using Alvatec.InfiniteRunway.Core.Services;
	/// <summary>
	/// One moving surface, driven toward TargetAileronAngle through an interpolator.
	/// </summary>
	public class ControlSurface
	{
		protected float _AileronAngle;
		protected FloatInterpolator _AileronAngleInterpolator;
		private ControlSurfaceManager manager;
		private ControlSurface trimSurface;
		private ControlSurfaceDefinition definition;
		private AircraftBase aircraft;

		public ControlSurfaceDefinition Definition {
            set
            {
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
            set
            {
            }
		}

		public float AileronAngle {
            set
            {
            }
		}
		
		/// <summary>
		/// Sets the angle directly, without going through the interpolator.
		/// </summary>
		public void SetAileronAngleImmediate (float aileronAngle)
		{
		}
		
		/// <summary>
		/// The manager, definition and aircraft come from the caller and are not checked for null
		/// here.
		/// </summary>
		public ControlSurface (ControlSurfaceManager manager, ControlSurfaceDefinition definition, AircraftBase aircraft)
		{
		}
		
		/// <summary>
		/// dt is in seconds as a double, while the other Update methods in this code take a float.
		/// </summary>
		public void Update (double dt)
		{
		}
	}
}

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Owns the aircraft's control surfaces and advances all of them together.
	/// </summary>
	public class ControlSurfaceManager
	{
		private ControlSurface[] controlSurfaces;
		private AircraftBase aircraft;
		private FlightCommands flightCommands;

		public ControlSurface[] ControlSurfaces {
            set
            {
            }
		}
		
		public AircraftBase Aircraft {
            set
            {
            }
		}
		
		public ControlSurfaceManager (AircraftBase aircraft)
		{
		}

		/// <summary>
		/// Passes dt to the surfaces held in controlSurfaces.
		/// </summary>
		public void Update (double dt)
		{
		}
		
		public FlightCommands FlightCommands {
            set
            {
            }
		}

	}
}
