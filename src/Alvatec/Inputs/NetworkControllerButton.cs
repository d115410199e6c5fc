using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// Its events start with empty delegates, so raising them needs no null check.
	/// </summary>
	public class NetworkControllerButton : IControllerButton
	{
		eButtonState state;
		IController controller;
		int index;
		string name;
		bool pressed;
		public event EventHandler ButtonReleased = delegate { };
		public event EventHandler ButtonRepeat = delegate { };
		public event EventHandler ButtonPressed = delegate { };
		public IController Controller
		{
			set
			{
				this.controller = value;
			}
		}

		public int Index
		{
			set
			{
				this.index = value;
			}
		}

		public string Name
		{
			set
			{
				this.name = value;
			}
		}

		public bool Pressed
		{
			set
			{
				this.pressed = value;
			}
		}

		public eButtonState State
		{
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
