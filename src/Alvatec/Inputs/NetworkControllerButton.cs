/*
 * A button of a network joystick whose pressed state is written from outside through
 * NetworkButtons. Each change of Pressed raises one event.
 */
using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class NetworkControllerButton : IControllerButton
	{
		eButtonState state;
		IController controller;
		int index;
		string name;
		bool pressed;
		/// <summary>
		/// The events start with an empty handler, so the Pressed setter can invoke them without
		/// checking for null.
		/// </summary>
		public event EventHandler ButtonReleased = delegate { };
		public event EventHandler ButtonRepeat = delegate { };
		public event EventHandler ButtonPressed = delegate { };
		public IController Controller
		{
			get
			{
				return this.controller;
			}
			set
			{
				this.controller = value;
			}
		}

		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// A change raises ButtonPressed or ButtonReleased, as a joystick's button does.
		/// </summary>
		public bool Pressed
		{
			get
			{
				return this.pressed;
			}
			set
			{
				// Writing the same value again raises no event, so repeated writes produce a
				// single press or release.
				if (value == this.pressed)
				{
					return;
				}
				this.pressed = value;
				this.state = value ? eButtonState.Pressed : eButtonState.Released;
				(value ? this.ButtonPressed : this.ButtonReleased)(this, EventArgs.Empty);
			}
		}

		public eButtonState State
		{
			get
			{
				return this.state;
			}
			// Setting State changes only the state field; it neither changes Pressed nor raises an
			// event.
			set
			{
				this.state = value;
			}
		}
		public NetworkControllerButton()
		{
		}
	}
}
