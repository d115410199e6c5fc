/*
 * Builds one joystick-style axis out of two opposing analog inputs of a game controller, such as a
 * thumbstick's left and right. The axis is read live from those inputs on each access. Index is -1
 * for every axis.
 */
using System;
using Alvatec.Input;

namespace Alvatec.Inputs
{
	public class iOSGamePadAxis : IControllerAxis
	{
		iOSGamePadController controller;
		GameController.GCControllerButtonInput negative;
		GameController.GCControllerButtonInput positive;
		string name;
		JoystickAxisType axisType;
		public iOSGamePadAxis(iOSGamePadController controller, string name, GameController.GCControllerButtonInput negative, GameController.GCControllerButtonInput positive)
		{
			this.controller = controller;
			this.name = name;
			this.negative = negative;
			this.positive = positive;
		}
		public event EventHandler ButtonReleased;
		public event EventHandler ButtonPressed;
		public IController Controller
		{
			get
			{
				return this.controller;
			}
		}

		public int Index
		{
			get
			{
				return -1;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public JoystickAxisType Axis
		{
			set
			{
				this.axisType = value;
			}
		}

		/// <summary>
		/// The positive input less the negative one, each pressed from 0 to 1, on the joystick scale. Writes
		/// to Value are ignored.
		/// </summary>
		public int Value
		{
			get
			{
				// For example, positive at 0.75 and negative at 0 give 24575.25, which becomes
				// 24575. With both fully pressed the result is 0, and with only negative fully
				// pressed it is -32767.
				return (int)((this.positive.Value - this.negative.Value) * 32767f);
			}
			set
			{
			}
		}
	}
}
