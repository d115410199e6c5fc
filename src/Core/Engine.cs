using Alvatec.Framework;
using Alvatec.Physics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Represents an engine. This is the most shallow engine we support, and the
	/// base of both <see cref="PistonEngine"/> and <see cref="JetEngine"/>.
	/// </summary>
	public class Engine : AircraftSubSystemsBase
	{
		#region Private Fields
		/// <summary>
		/// Definition data for this engine. The field name is spelled this way, and every reference
		/// to it has to use the same spelling.
		/// </summary>
		private EngineDefinition defintion;
		private float rpm;
		private float maxRPM;
		/// <summary>
		/// The speed range of the engine runs from idleRPM up to maxRPM.
		/// </summary>
		private float idleRPM;
		#endregion
	}
}
