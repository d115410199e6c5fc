using System;
using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	/// <summary>
	/// The rigid body of one aircraft with its wheels. Local means the aircraft's own axes and
	/// origin (the model's): X right, Y up, forward along -Z.
	/// </summary>
	public interface IAircraftPhysics
	{
		event EventHandler SetupCompleted;
		event EventHandler Crashed;

		bool IsOnGround { get; }
		bool DisableLiveWeightUpdates { get; set; }
		/// <summary>World matrix of the aircraft's origin.</summary>
		Matrix Transform { get; }
		/// <summary>World velocity of the centre of mass, in m/s.</summary>
		Vector3 LinearVelocity { get; }
		/// <summary>World angular velocity, in rad/s.</summary>
		Vector3 AngularVelocity { get; }
		IWheel[] Wheels { get; }

		void AddLocalForceAtLocalPosition (ref Vector3 force, ref Vector3 position);
		void GetLocalPointVelocity (ref Vector3 position, out Vector3 result);
		void Update (float dt);
		void Rebuild ();
		void Destroy ();
		void Render ();
		void GearUp ();
		void GearDown ();
		void SetSteeringAngle (float percentage);
		void ApplyBrakes (bool state);
		void ResetPositionAngleAndVelocity (Vector3 position);
		void ResetPosition (Vector3 position, Vector3 at, float speed);
		void ResetPosition (Matrix matrix, float speed);
		void ResetPosition (Matrix matrix, Vector3 velocity, Vector3 angularVelocity);
	}
}
