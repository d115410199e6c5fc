using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Input;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.Inputs
{
	/// <summary>
	/// The keyboard, read from XNA's keyboard state each update. The last one created is the
	/// static Instance, which the controls setup listens to.
	/// </summary>
	public class KeyboardDevice : IControllerDevice
	{
		KeyboardController _controller;
		Key[] pressedKeys = new Key[0];

		public static KeyboardDevice Instance { get; private set; }

		public void CreateDevice(IntPtr handle)
		{
			this._controller = new KeyboardController();
			KeyboardDevice.Instance = this;
		}
		public void Destroy()
		{
			this.pressedKeys = new Key[0];
		}
		public void Update(float dt)
		{
			this.Update(Keyboard.GetState());
		}
		/// <summary>
		/// Modifier keys come first in PressedKeys, so a chord reads modifier then key. ButtonPressed
		/// is raised once for each update in which a key goes down.
		/// </summary>
		internal void Update(KeyboardState state)
		{
			Key[] keys = state.GetPressedKeys().Select(k => (Key)k).OrderBy(k => k.IsModifierKey ? 0 : 1).ToArray();
			bool newKey = keys.Any(k => !this.pressedKeys.Contains(k));
			this.pressedKeys = keys;
			if (newKey && this.ButtonPressed != null)
			{
				this.ButtonPressed(this, EventArgs.Empty);
			}
		}
		public event EventHandler ButtonPressed;

		public Key[] PressedKeys
		{
			get
			{
				return this.pressedKeys;
			}
		}

		public bool KeyPressed(Key key)
		{
			return this.pressedKeys.Contains(key);
		}
		/// <summary>
		/// Always returns a one-item list holding _controller, even while that is null. AssignKey
		/// relies on First() getting that item.
		/// </summary>
		public IEnumerable<IController> Controllers
		{
			get
			{
				return new List<IController>
				{
					this._controller
				};
			}
		}
		public void AddDevice(IController controller)
		{
		}
	}
}
