using System;
using System.Collections.Generic;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class KeyboardDevice : IControllerDevice
	{
		KeyboardController _controller;
		public void CreateDevice(IntPtr handle)
		{
		}
		public void Destroy()
		{
		}
		public void Update(float dt)
		{
		}
		public event EventHandler ButtonPressed;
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
