using Microsoft.Xna.Framework;

namespace Alvatec.Physics
{
	/// <summary>
	/// A physics world that advances in fixed steps of TimeStep under a gravity.
	/// </summary>
	public interface IPhysicsEngine
	{
		float TimeStep { get; set; }

		void Update (float dt);

		void SetGravity (Vector3 v);
	}
}
