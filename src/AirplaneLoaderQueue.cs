using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Tracks networked aircraft that are downloading and loading, with at most one loading at a
	/// time through currentlyLoadingAirplane.
	/// </summary>
	public class AirplaneLoaderQueue
	{
		#region Private Fields
		private List<NetworkedAircraft> loadingAirplanes;
		/// <summary>
		/// Aircraft whose data is still being fetched, before they move on to loading.
		/// </summary>
		private List<NetworkedAircraft> downloadingAirplanes;
		private NetworkedAircraft currentlyLoadingAirplane;
		#endregion
	}
}
