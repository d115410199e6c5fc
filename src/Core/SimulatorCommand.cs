using Alvatec.Input;
using System;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents a Command within the Simulator.  Can be executed via axes or keys.
	/// </summary>
	public class SimulatorCommand
	{
		#region Event Handlers

		/// <summary>
		/// Execute's parameters default to null, so Executing handlers must accept a null array as
		/// well as an empty one.
		/// </summary>
		public Action<CommandParameter[]> Executing;
		public Action Pressed;
		public Action Released;
		/// <summary>
		/// The first argument is an int and the second a float, matching the int axis fields and a
		/// float value.
		/// </summary>
		public Action<int, float> AxisValueChanged;

		#endregion Event Handlers

		#region Fields

		IControllerButton _controllerButton;
		IControllerAxis axis;

		/// <summary>
		/// The primary, alternate and default keys are separate fields. Setting KeyboardKey does
		/// not change DefaultKeyboardKey.
		/// </summary>
		Key
			keyboardKey,
			alternateKeyboardKey;

		double lastTime;

		bool
			executing;

		int lastAxisValue;

		Key 
			defaultKeyboardKey;

		SupportedBindings
			supportedBindings;

        string
            name,
            friendlyName,
            description;

		int
			repeatFrequency;

		bool 
			repeat;

		CommandsManager 
			_manager;

		Key 
			modifierKey;

		string 
			group;

		int
			axisValue;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Built this way, the command has no manager until the Manager setter is used.
		/// </summary>
		public SimulatorCommand() { }

		public SimulatorCommand(CommandsManager manager) { }

		#endregion Constructors

		#region Properties

		public bool IsPressed { set { } }
		public IControllerButton ControllerButton { set { } }
		public IControllerAxis Axis { set { } }
		/// <summary>
		/// The key setters, Repeat, RepeatFrequency and AxisValue only store their values. Nothing
		/// in this class reads them back.
		/// </summary>
		public Key KeyboardKey { set { keyboardKey = value; } }
		public Key AlternateKeyboardKey { set { alternateKeyboardKey = value; } }
		public bool Repeat { set { repeat = value; } }
		public int RepeatFrequency { set { repeatFrequency = value; } }
        public string Name { set { name = value; } }
		public string Description { set { this.description = value; } }
		public CommandsManager Manager { set { _manager = value; } }
		public Key ModifierKey { set { modifierKey = value; } }
		public string FriendlyName { set { friendlyName = value; } }
		public string Group { set { this.group = value; } }
		public Key DefaultKeyboardKey { set { defaultKeyboardKey = value; } }
		public SupportedBindings SupportedBindings { set { supportedBindings = value; } }
		public int AxisValue { set { axisValue = value; } }

		#endregion Properties	

		#region Event Handlers

		void ButtonPressed(object sender, EventArgs e) { }

		void ButtonRepeated(object sender, EventArgs e) { }

		void ButtonReleased(object sender, EventArgs e) { }

		#endregion Event Handlers

		#region Methods

		public void Execute(CommandParameter[] parameters = null) { }

		internal void Update(float p) { }

		private void CheckKey(Key keyboardKey) { }

		#endregion Methods
	}
}
