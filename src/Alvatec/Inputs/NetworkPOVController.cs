/*
 * A hat switch of a network controller that stores a direction sent from outside. When the hat was
 * made with the parameterless constructor, Controller is null;
 * InputService.SetController(IControllerPOV) checks for that.
 */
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

		/// <summary>
		/// Get-only and never assigned, so Name is null.
		/// </summary>
		public string Name { get; }
		Vector2 value;
		public Vector2 Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public NetworkPOVController(IController controller)
		{
			this.controller = controller;
		}

		public NetworkPOVController()
		{
		}

		/// <summary>
		/// The hat's direction as the program outside sends it, each coordinate from -1 to 1.
		/// </summary>
		public void SetPOVFromXY(double x, double y)
		{
			// Stored as given, with no clamping or normalising; for example, (0.5, -1) stays (0.5,
			// -1).
			this.Value = new Vector2((float)x, (float)y);
		}

		public void Update()
		{
		}
	}
}
