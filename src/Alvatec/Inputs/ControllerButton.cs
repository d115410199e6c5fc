using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// A button stub. Every property returns its default, and nothing in this class raises its
	/// events.
	/// </summary>
	public class ControllerButton : IControllerButton
	{
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public event EventHandler ButtonRepeat;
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
		}

		public eButtonState State
		{
			get;
		}
	}
}
