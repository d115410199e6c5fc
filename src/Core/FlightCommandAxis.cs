using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Alvatec.Inputs;
using Microsoft.Xna.Framework;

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

		bool
			invalidConfiguration;

		SimulatorCommand
			simulatorCommand;

		#endregion Fields

		#region Constructors
		/// <summary>
		/// The axis comes with the flight command that binds it, saves its settings and updates it
		/// each frame.
		/// </summary>
		public FlightCommandAxis(string name, string description, FlightCommands flightCommands)
		{
			this.name = name;
			this.description = description;
			this.flightCommands = flightCommands;
			this.sensitivity = 1f;
			this.deadZoneEnabled = true;
			this.sensitivityEnabled = true;
			this.simulatorCommand = new SimulatorCommand { Name = name, FriendlyName = description, InputSource = eInputSource.Flight, SupportedBindings = SupportedBindings.Axis };
			this.simulatorCommand.flightCommandAxis = this;
		}

		public FlightCommandAxis(FlightCommandAxis flightCommandAxis) { }
                            
		#endregion Constructors

		#region Methods

		/// <summary>
		/// An axis that another flight axis also reads makes the configuration invalid.
		/// </summary>
		private void ValidateSelection(IControllerAxis oldAxis, IControllerAxis newAxis)
		{
			this.invalidConfiguration = newAxis != null && this.flightCommands != null && this.flightCommands.Axes != null
				&& this.flightCommands.Axes.Any(a => a != this && a._axis == newAxis);
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// In percent of full deflection: a reading inside it gives 0, and the rest of the travel is
		/// spread over the whole range.
		/// </summary>
		public int DeadZone { get { return this.deadZone; } set { this.deadZone = value; } }
		public string Name { get { return this.name; } set { this.name = value; } }

		/// <summary>
		/// -1 for a control that deflects both ways; 0 for a lever (throttle, mixture, propeller),
		/// whose axis travel then maps onto 0 to 1.
		/// </summary>
		internal float Minimum { get; set; } = -1f;

		public SimulatorCommand SimulatorCommand { get { return this.simulatorCommand; } }
		public bool InvalidConfiguration { get { return this.invalidConfiguration; } }
		/// <summary>
		/// The axis is driven by another flight simulator: a program that feeds a controller over
		/// the network.
		/// </summary>
		public bool IsFlightSimulatorCommand { get { return this.simulatorCommand.AxisController != null && this.simulatorCommand.AxisController.Controller.DeviceType == InputDeviceType.Network; } }

		public bool Override { get { return enableOverride; } set { enableOverride = value; } }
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
		
		public bool Inverse { get { return this.inverse; } set { this.inverse = value; } }
		/// <summary>
		/// The control's position, from Minimum to 1, as the last Update made it.
		/// </summary>
		public float Value { get { return this.value; } set { this.value = value; } }
		public float AxisValue { get { return internalValue; } }

		/// <summary>
		/// The bound axis reading goes through the dead zone, the sensitivity (a gain) and the
		/// inversion, then adds to the running AdditionalValue, and the sum is held within its
		/// limits. An override replaces it all.
		/// </summary>
		public void Update(float dt)
		{
			float input = 0f;
			if (this._axis != null)
			{
				input = MathHelper.Clamp(this._axis.Value / 32767f, -1f, 1f);
				float deadZoneFraction = this.deadZoneEnabled ? MathHelper.Clamp(this.deadZone / 100f, 0f, 0.99f) : 0f;
				input = Math.Abs(input) <= deadZoneFraction ? 0f : Math.Sign(input) * (Math.Abs(input) - deadZoneFraction) / (1f - deadZoneFraction);
				if (this.sensitivityEnabled)
				{
					input *= this.sensitivity;
				}
				if (this.inverse)
				{
					input = -input;
				}
				input = MathHelper.Clamp(input, -1f, 1f);
				if (this.Minimum == 0f)
				{
					input = (input + 1f) / 2f;
				}
			}
			this.value = this.enableOverride ? this._overrideValue : MathHelper.Clamp(input + this.internalValue, this.Minimum, 1f);
		}

		public string Group { get { return this.group; } set { this.group = value; } }
		public string Description { get { return this.description; } set { this.description = value; } }
		/// <summary>
		/// ValidateSelection receives the previous axis before the field is replaced, so it can
		/// compare the old and new axes.
		/// </summary>
		public IControllerAxis Axis { set { this.ValidateSelection(this._axis, value); this._axis = value; } }
		public float Sensitivity { get { return this.sensitivity; } set { this.sensitivity = value; } }
		public FlightCommands FlightCommands { set { this.flightCommands = value; } }
		public bool EnableDeadZone { set { this.deadZoneEnabled = value; } }
		public bool EnableSensitivity { set { this.sensitivityEnabled = value; } }

		#endregion Properties
	}
}
