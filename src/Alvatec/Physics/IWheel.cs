using System;
using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	/// <summary>
	/// One wheel of an aircraft, whatever engine runs it.
	/// </summary>
	public interface IWheel
	{
		/// <summary>
		/// Raised when the wheel touches the ground and when it leaves it.
		/// </summary>
		event EventHandler<ContactEventArgs> GroundContact;

		WheelDefinition Definition { get; }
		/// <summary>World matrix of the wheel, turned by the steering.</summary>
		Matrix Transform { get; }
		bool IsColliding { get; }
		bool IsSkidding { get; }
		object Tag { get; set; }
	}
}
