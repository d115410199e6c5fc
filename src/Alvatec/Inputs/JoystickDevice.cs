using System;
using System.Collections.Generic;
using Alvatec.Input;
using Alvatec.InfiniteRunway.Inputs;
using GameController;
using Microsoft.Xna.Framework.Input;

namespace Alvatec.Inputs
{
	public class JoystickDevice : IControllerDevice
	{
		List<IController> controllers;
		int desktopJoysticks;
		public event EventHandler ButtonPressed;
		public IEnumerable<IController> Controllers
		{
			get
			{
				return this.controllers;
			}
		}
		/// <summary>
		/// The accelerometer added here is removed again when AddDevices clears the list. The
		/// device's motion readings start here and stop with Destroy.
		/// </summary>
		public void CreateDevice(IntPtr handle)
		{
			MotionHelper.Start();
			this.controllers = new List<IController>();
			AccelerometerController controller = new AccelerometerController();
			this.controllers.Add(controller);
			this.AddDevices();
		}
		/// <summary>
		/// Rebuilds the list so it holds one entry per connected GCController and desktop joystick
		/// and always ends with a single accelerometer.
		/// </summary>
		private void AddDevices()
		{
			this.controllers.Clear();
			this.desktopJoysticks = 0;
			this.AddDesktopJoysticks();
			foreach (GCController gcController in GCController.Controllers)
			{
				iOSGamePadController gamePadController = new iOSGamePadController(gcController);
				this.controllers.Add(gamePadController);
				if (gcController.Gamepad != null)
				{
					this.InitializeCommands(gamePadController);
				}
			}
			AccelerometerController controller = new AccelerometerController();
			this.controllers.Add(controller);
		}
		/// <summary>
		/// The handlers set here are empty. Setting one replaces whatever handler the button had
		/// before.
		/// </summary>
		private void InitializeCommands(iOSGamePadController gamePadController)
		{
			if (gamePadController.Controller.Gamepad != null)
			{
				if (gamePadController.Controller.Gamepad.ButtonX != null)
				{
					gamePadController.Controller.Gamepad.ButtonX.SetValueChangedHandler(delegate
					{
					});
				}
				if (gamePadController.Controller.Gamepad.ButtonY != null)
				{
					gamePadController.Controller.Gamepad.ButtonY.SetValueChangedHandler(delegate
					{
					});
				}
			}
		}
		/// <summary>
		/// MonoGame numbers the joysticks as they are plugged in, so one plugged in later is added
		/// then, and a stick that is pulled out keeps its place and reads as centred. A press of
		/// any of its buttons raises ButtonPressed.
		/// </summary>
		private void AddDesktopJoysticks()
		{
			for (; this.desktopJoysticks <= Joystick.LastConnectedIndex; this.desktopJoysticks++)
			{
				Controller controller = new Controller(this.desktopJoysticks);
				foreach (IControllerButton button in controller.Buttons)
				{
					button.ButtonPressed += (sender, e) => this.ButtonPressed?.Invoke(sender, e);
				}
				this.controllers.Add(controller);
			}
		}
		public void Update(float dt)
		{
			this.AddDesktopJoysticks();
			foreach (IController controller in this.controllers)
			{
				controller.Update(dt);
			}
		}
		public void Destroy()
		{
			MotionHelper.Stop();
			this.controllers.Clear();
			this.desktopJoysticks = 0;
		}

		/// <summary>
		/// Throws if it is called before CreateDevice, because the list does not exist yet.
		/// </summary>
		public void AddDevice(IController controller)
		{
			this.controllers.Add(controller);
		}
	}
}
