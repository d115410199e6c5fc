using System;

namespace Alvatec.Physics
{
	public class ContactEventArgs : EventArgs
	{
		public ContactEventArgs (bool isColliding, float velocity)
		{
			this.IsColliding = isColliding;
			this.Velocity = velocity;
		}

		/// <summary>
		/// True when the contact began, false when it ended.
		/// </summary>
		public bool IsColliding { get; }

		/// <summary>
		/// Vertical speed of the wheel, in m/s (negative going down), in the frame before the change.
		/// </summary>
		public float Velocity { get; }
	}
}
