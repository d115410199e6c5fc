using System;
using Alvatec.Input;
using Microsoft.Xna.Framework;

namespace Alvatec.Inputs
{
	public class NetworkPOVController : IControllerPOV
	{
		int index;
		IController controller;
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

		public string Name { get; }
		public Vector2 Value
		{
			set
			{
			}
		}

		/// <summary>
		/// The controller argument is ignored, and Value writes are dropped: nothing reads a POV.
		/// </summary>
		public NetworkPOVController(IController controller)
		{
		}

		public void Update()
		{
		}
	}
}
