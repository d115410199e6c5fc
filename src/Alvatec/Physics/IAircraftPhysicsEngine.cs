using System.Collections.Generic;
using Alvatec.Physics.BEPU;

namespace Alvatec.Physics
{
	/// <summary>
	/// The physics world the aircraft fly in, with the ground meshes they roll on. Assigning Meshes
	/// puts the new meshes into the world in place of the old ones.
	/// </summary>
	public interface IAircraftPhysicsEngine : IPhysicsEngine
	{
		List<TerrainMesh> Meshes { get; set; }
	}
}
