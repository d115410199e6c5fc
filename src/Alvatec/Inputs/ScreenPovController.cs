/*
 * The hat named "Screen" that AccelerometerController creates at index 0. Its Value can only be
 * written, and no field keeps what is written.
 */
using System;
using Alvatec.Input;
using Microsoft.Xna.Framework;

namespace Alvatec.Inputs
{
	public class ScreenPovController : IControllerPOV
	{
		int index;
		IController controller;
		string name;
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

		public Vector2 Value
		{
			set
			{
				Vector2.Normalize(value);
			}
		}

		public ScreenPovController(AccelerometerController controller)
		{
			this.controller = controller;
		}

		public void Update()
		{
		}
	}
}
