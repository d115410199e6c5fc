using Alvatec.Framework;
using Alvatec.Input;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a flight control interface supporting an alternate
	/// input axis.
	/// </summary>
	public class FlightCommandAxis : NotifyPropertyChangedObject
	{
		#region Fields

		bool
			enableOverride;

		float
			_overrideValue,
			internalValue,
			sensitivity,
			value;

		IControllerAxis
			_axis;

		int 
			deadZone;

		string
			name,
			description;

		bool 
			deadZoneEnabled,
			sensitivityEnabled,
			inverse;

		string 
			group;

		FlightCommands 
			flightCommands;

		#endregion Fields

		#region Constructors
		public FlightCommandAxis(string name, string description, FlightCommands flightCommands)
		{
		}

		public FlightCommandAxis(FlightCommandAxis flightCommandAxis) { }
                            
		#endregion Constructors

		#region Methods

		private void ValidateSelection(IControllerAxis oldAxis, IControllerAxis newAxis){}

		#endregion Methods

		#region Properties

		public int DeadZone { set { this.deadZone = value; } }
		public string Name { set { this.name = value; } }

		public bool Override { set { enableOverride = value; } }
		/// <summary>
		/// Setting OverrideValue also turns the override on. To store a value with override off,
		/// set Override to false after OverrideValue, not before.
		/// </summary>
		public float OverrideValue { set { this.enableOverride = true; this._overrideValue = value; } }
		/// <summary>
		/// This adds to internalValue rather than replacing it. Setting 0.2 twice adds 0.4, and
		/// AxisValue reads back the running total.
		/// </summary>
		public float AdditionalValue { set { this.internalValue += value; } }
		
		public bool Inverse { set { this.inverse = value; } }
		public float Value { set { this.value = value; } }
		public float AxisValue { get { return internalValue; } }

		public void Update(float dt) {}

		public string Group { set { this.group = value; } }
		public string Description { set { this.description = value; } }
		/// <summary>
		/// ValidateSelection receives the previous axis before the field is replaced, so it can
		/// compare the old and new axes.
		/// </summary>
		public IControllerAxis Axis { set { this.ValidateSelection(this._axis, value); this._axis = value; } }
		public float Sensitivity { set { this.sensitivity = value; } }
		public FlightCommands FlightCommands { set { this.flightCommands = value; } }
		public bool EnableDeadZone { set { this.deadZoneEnabled = value; } }
		public bool EnableSensitivity { set { this.sensitivityEnabled = value; } }

		#endregion Properties
	}
}
