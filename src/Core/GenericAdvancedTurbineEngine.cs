using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines a mathematical turbine engine model, designed to provide a high-level fidelity
	/// user and AI aircraft support.
	/// </summary>
	public class GenericAdvancedTurbineEngine : GenericJetEngine
	{
	}
}
