using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// Defines a mathematical jet engine model, designed to provide a high-level fidelity
	/// user and AI aircraft support.
	/// </summary>
	public class GenericAdvancedJetEngine : GenericJetEngine
	{
	}
}
