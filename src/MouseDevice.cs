/*
 * Keeps a mouse state built from coordinates and a single button state passed in from outside,
 * along with the state before it. Update counts elapsed time and calls OnUpdate, from the other
 * part of the class, at most once per update and no more often than every 0.02 s.
 */
using System;
using System.Collections.Generic;
using Alvatec.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.InfiniteRunway
{
	public partial class MouseDevice
	{
		MouseState? previousState;
		int _lastScrollWheelValue;
		int _scrollWheelOffset;
		protected Dictionary<MouseDeviceButton, MouseDeviceButtonState> buttonStates;
		eButtonState leftButtonPreviousState = eButtonState.Released;
		Dictionary<Type, string> focusedControlByPage;
		float currentTime;
		float lastUpdate;
		MouseState currentMouseState;
		public Vector2 Position
		{
			set
			{
			}
		}

		public int ScrollWheelOffset
		{
			private set;
			get;
		}
		public MouseDevice()
		{
		}
		void Instance_CurrentPageChanged(object sender, PageChangedEventArgs e)
		{
		}
		public void SetMouseState(float x, float y, ButtonState state)
		{
			if (this.previousState.HasValue)
			{
				// Both branches keep the current state as the previous one before it is replaced.
				this.previousState = new MouseState?(this.currentMouseState);
			}
			else
			{
				this.previousState = new MouseState?(this.currentMouseState);
			}

			// Only the left button comes from the argument; the other buttons always read
			// Released, and the wheel reads _scrollWheelOffset.
			this.currentMouseState = new MouseState((int)x, (int)y, this._scrollWheelOffset, state, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
		}
		public void Update(float dt)
		{
			this.currentTime += dt;
			// For example, with steps of 0.016 s the check fails at 0.016, passes at 0.032, fails
			// at 0.048 and passes at 0.064. A long frame triggers only one OnUpdate.
			if (this.currentTime - this.lastUpdate >= 0.02f)
			{
				this.lastUpdate = this.currentTime;
				this.OnUpdate();
			}
		}
		private void SetFocus(UIControl control)
		{
		}
		void UIControl_FocusedControlChanged(object sender, EventArgs e)
		{
		}
		void GetAllFocusableItems(List<UIControl> allControls, List<UIControl> list)
		{
		}
	}
}
