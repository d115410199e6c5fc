using System;
using System.Collections.Generic;
using Alvatec.Input;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// A mouse button as the last update saw it.
	/// </summary>
	public class MouseDeviceButtonState
	{
		public eButtonState State { get; set; }

		public bool IsPressed
		{
			get { return this.State == eButtonState.Pressed; }
		}
	}

	/// <summary>
	/// Raised when another page comes up.
	/// </summary>
	public class PageChangedEventArgs : EventArgs
	{
	}

	public partial class MouseDevice
	{
		/// <summary>
		/// Null before the first update.
		/// </summary>
		public MouseDeviceButtonState MouseLeftButton
		{
			get
			{
				MouseDeviceButtonState state = null;
				if (this.buttonStates != null)
				{
					this.buttonStates.TryGetValue(MouseDeviceButton.Left, out state);
				}
				return state;
			}
		}

		/// <summary>
		/// Takes the left button and the wheel's movement since the last update from the state that
		/// SetMouseState gave.
		/// </summary>
		void OnUpdate()
		{
			if (this.buttonStates == null)
			{
				this.buttonStates = new Dictionary<MouseDeviceButton, MouseDeviceButtonState>();
			}
			eButtonState state = this.currentMouseState.LeftButton == ButtonState.Pressed ? eButtonState.Pressed : eButtonState.Released;
			this.buttonStates[MouseDeviceButton.Left] = new MouseDeviceButtonState { State = state };
			this.leftButtonPreviousState = state;
			this.ScrollWheelOffset = this.currentMouseState.ScrollWheelValue - this._lastScrollWheelValue;
			this._lastScrollWheelValue = this.currentMouseState.ScrollWheelValue;
		}
	}
}
