using Alvatec.Framework;
using Alvatec.Input;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// All available input axes
	/// </summary>
	public class FlightCommands
	{
		#region Axes
		List<FlightCommandAxis> _axes;

		FlightCommandAxis rollAxis;
		public FlightCommandAxis RollAxis { set { this.rollAxis = value; } }

		FlightCommandAxis pitchAxis;
		public FlightCommandAxis PitchAxis { set { this.pitchAxis = value; } }

		FlightCommandAxis yawAxis;
		public FlightCommandAxis YawAxis { set { this.yawAxis = value; } }

		FlightCommandAxis elevatorTrimAxis;
		public FlightCommandAxis ElevatorTrimAxis { set { this.elevatorTrimAxis = value; } }

		FlightCommandAxis rudderTrimAxis;
		public FlightCommandAxis RudderTrimAxis { set { this.rudderTrimAxis = value; } }

		FlightCommandAxis aileronTrimAxis;
		public FlightCommandAxis AileronTrimAxis { set { this.aileronTrimAxis = value; } }

		FlightCommandAxis throttleAxis;
		public FlightCommandAxis ThrottleAxis { set { this.throttleAxis = value; } }

		FlightCommandAxis mixtureAxis;
		public FlightCommandAxis MixtureAxis { set { this.mixtureAxis = value; } }

		FlightCommandAxis propellerAxis;
		public FlightCommandAxis PropellerAxis { set { this.propellerAxis = value; } }

		/// <summary>
		/// Axes is the only readable member here; every axis property is write-only and only stores
		/// into its own field.
		/// </summary>
		public List<FlightCommandAxis> Axes { get { return _axes; } }

		#endregion Axes

		#region Constructors

		/// <summary>
		/// The parameterless constructor runs AddCommands, so any axes it sets up exist as soon as
		/// the object is built.
		/// </summary>
		public FlightCommands()
		{
			AddCommands();
		}

		#region Methods
		void AddCommands()
		{
		}

		#endregion Methods

		/// <summary>
		/// This overload takes another FlightCommands but does not call AddCommands.
		/// </summary>
		public FlightCommands(FlightCommands commands)
		{
		}		

		#endregion Constructors
	}
}
