using System;
using Alvatec.Input;
using GameController;

namespace Alvatec.Inputs
{
	/// <summary>
	/// Wraps a single GameController button input. Index is always -1, because these buttons are
	/// known by name.
	/// </summary>
	public class iOSGamePadButton : IControllerButton
	{
		iOSGamePadController controller;
		GCControllerButtonInput button;
		string name;
		eButtonState state;
		bool lastState;
		bool pressed;
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public event EventHandler ButtonRepeat;
		public iOSGamePadButton(iOSGamePadController controller, string name, GCControllerButtonInput button)
		{
			this.controller = controller;
			this.name = name;
			this.button = button;
			this.state = eButtonState.Released;
		}
		public IController Controller
		{
			get
			{
				return this.controller;
			}
		}

		public int Index
		{
			get
			{
				return -1;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public bool Pressed
		{
			get
			{
				return this.state == eButtonState.Pressed;
			}
		}

		public eButtonState State
		{
			get
			{
				return this.state;
			}
		}
		/// <summary>
		/// A button counts as pressed when its analog value is above 0. The previous reading is
		/// kept in lastState, and a change raises ButtonPressed or ButtonReleased. The dt argument is
		/// not used.
		/// </summary>
		internal void SetState(float dt)
		{
			this.lastState = this.pressed;
			this.pressed = (this.button.Value > 0f);
			this.state = (this.pressed ? eButtonState.Pressed : eButtonState.Released);
			EventHandler handler = this.pressed ? this.ButtonPressed : this.ButtonReleased;
			if (this.pressed != this.lastState && handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
