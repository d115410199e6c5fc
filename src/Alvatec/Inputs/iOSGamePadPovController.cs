/*
 * A hat placeholder for a game controller. Index is -1, Name is empty, Pressed is get-only and
 * reads false, and Controller is never assigned, so it is null.
 */
using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class iOSGamePadPovController : IControllerPOV
	{
		iOSGamePadController controller;
		public int Index
		{
			get
			{
				return -1;
			}
		}
		public IController Controller
		{
			get
			{
				return this.controller;
			}
		}

		public string Name
		{
			get
			{
				return string.Empty;
			}
		}
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public bool Pressed
		{
			get;
		}
		public void Update()
		{
		}
	}
}
