using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// A button of a desktop joystick. Its controller sets its state on each update, and the
	/// pressed and released events are raised when the state changes.
	/// </summary>
	public class ControllerButton : IControllerButton
	{
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public event EventHandler ButtonRepeat;

		public ControllerButton(IController controller, int index, string name)
		{
			this.Controller = controller;
			this.Index = index;
			this.Name = name;
		}

		public IController Controller
		{
			get;
		}

		public int Index
		{
			get;
		}

		public string Name
		{
			get;
		}

		public bool Pressed
		{
			get;
			private set;
		}

		public eButtonState State
		{
			get;
			private set;
		}

		internal void SetState(bool pressed)
		{
			if (pressed == this.Pressed)
			{
				return;
			}
			this.Pressed = pressed;
			this.State = pressed ? eButtonState.Pressed : eButtonState.Released;
			EventHandler handler = pressed ? this.ButtonPressed : this.ButtonReleased;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
