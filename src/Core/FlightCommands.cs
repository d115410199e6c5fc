/*
 * Creates the nine flight control axes and keeps them both as named properties and as one ordered
 * list. Each axis is given this object. When a controller axis is bound to an axis, it searches
 * Axes for another axis already reading that same controller axis and, if it finds one, flags its
 * configuration invalid. Each axis also builds its own SimulatorCommand named after it.
 * InputDevices and CommandListPath are plain settable values.
 */
using Alvatec.Framework;
using Alvatec.Input;
using Alvatec.Inputs;
using System.Collections.Generic;
using System.IO;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// All available input axes
	/// </summary>
	public class FlightCommands
	{
		#region Axes
		/// <summary>
		/// Set only in AddCommands; an axis missing from this list is not seen by the
		/// duplicate-binding check.
		/// </summary>
		List<FlightCommandAxis> _axes;

		FlightCommandAxis rollAxis;
		/// <summary>
		/// Assigning a new axis through this or any other axis setter does not update _axes, so
		/// Axes still holds the old instance.
		/// </summary>
		public FlightCommandAxis RollAxis { get { return this.rollAxis; } set { this.rollAxis = value; } }

		FlightCommandAxis pitchAxis;
		public FlightCommandAxis PitchAxis { get { return this.pitchAxis; } set { this.pitchAxis = value; } }

		FlightCommandAxis yawAxis;
		public FlightCommandAxis YawAxis { get { return this.yawAxis; } set { this.yawAxis = value; } }

		FlightCommandAxis elevatorTrimAxis;
		public FlightCommandAxis ElevatorTrimAxis { get { return this.elevatorTrimAxis; } set { this.elevatorTrimAxis = value; } }

		FlightCommandAxis rudderTrimAxis;
		public FlightCommandAxis RudderTrimAxis { get { return this.rudderTrimAxis; } set { this.rudderTrimAxis = value; } }

		FlightCommandAxis aileronTrimAxis;
		public FlightCommandAxis AileronTrimAxis { get { return this.aileronTrimAxis; } set { this.aileronTrimAxis = value; } }

		FlightCommandAxis throttleAxis;
		public FlightCommandAxis ThrottleAxis { get { return this.throttleAxis; } set { this.throttleAxis = value; } }

		FlightCommandAxis mixtureAxis;
		public FlightCommandAxis MixtureAxis { get { return this.mixtureAxis; } set { this.mixtureAxis = value; } }

		FlightCommandAxis propellerAxis;
		public FlightCommandAxis PropellerAxis { get { return this.propellerAxis; } set { this.propellerAxis = value; } }

		/// <summary>
		/// Every axis above, in that order.
		/// </summary>
		public List<FlightCommandAxis> Axes { get { return _axes; } }

		#endregion Axes

		/// <summary>
		/// The keyboard and joysticks that the commands read.
		/// </summary>
		public InputDevices InputDevices { get; set; }

		/// <summary>
		/// The saved bindings are kept beside this path, in InputSettings.pbf.
		/// </summary>
		public string CommandListPath { get; set; } = Path.Combine(FileSystem.AppDataRoot, "list.csv");

		#region Constructors

		public FlightCommands()
		{
			AddCommands();
		}

		#region Methods
		/// <summary>
		/// The controls deflect from -1 to 1; throttle, mixture and propeller are levers from 0 to 1.
		/// </summary>
		void AddCommands()
		{
			// With Minimum 0, Update maps the clamped reading onto 0 to 1: a raw 16384 gives about
			// 0.5, then (0.5 + 1) / 2 = 0.75, and a centred lever reads 0.5.
			_axes = new List<FlightCommandAxis>
			{
				(rollAxis = new FlightCommandAxis("Roll", "Roll", this) { Group = "Flight Controls" }),
				(pitchAxis = new FlightCommandAxis("Pitch", "Pitch", this) { Group = "Flight Controls" }),
				(yawAxis = new FlightCommandAxis("Yaw", "Yaw", this) { Group = "Flight Controls" }),
				(elevatorTrimAxis = new FlightCommandAxis("ElevatorTrim", "Elevator Trim", this) { Group = "Trim" }),
				(rudderTrimAxis = new FlightCommandAxis("RudderTrim", "Rudder Trim", this) { Group = "Trim" }),
				(aileronTrimAxis = new FlightCommandAxis("AileronTrim", "Aileron Trim", this) { Group = "Trim" }),
				(throttleAxis = new FlightCommandAxis("Throttle", "Throttle", this) { Group = "Engine", Minimum = 0f }),
				(mixtureAxis = new FlightCommandAxis("Mixture", "Mixture", this) { Group = "Engine", Minimum = 0f }),
				(propellerAxis = new FlightCommandAxis("Propeller", "Propeller", this) { Group = "Engine", Minimum = 0f }),
			};
		}

		#endregion Methods

		public FlightCommands(FlightCommands commands)
		{
		}		

		#endregion Constructors
	}
}
