using System.Collections.Generic;
using System.Linq;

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
		private Dictionary<NetworkedAircraft, AircraftDataModel> models = new Dictionary<NetworkedAircraft, AircraftDataModel>();
		#endregion

		public AirplaneLoaderQueue()
		{
			loadingAirplanes = new List<NetworkedAircraft>();
			downloadingAirplanes = new List<NetworkedAircraft>();
		}

		/// <summary>
		/// Queues an aircraft of the world with the model of its type (null when this program has
		/// none).
		/// </summary>
		public void Add(NetworkedAircraft aircraft, AircraftDataModel model)
		{
			models[aircraft] = model;
			downloadingAirplanes.Add(aircraft);
		}

		public NetworkedAircraft Find(System.Guid id)
		{
			return downloadingAirplanes.Concat(loadingAirplanes).FirstOrDefault(a => a.Id == id);
		}

		/// <summary>
		/// Moves the aircraft on, one loading at a time: those with their first report go to
		/// loading, and the one loading comes out ready, with its model where there is a device
		/// to load it on.
		/// </summary>
		public List<NetworkedAircraft> Update()
		{
			var ready = new List<NetworkedAircraft>();
			foreach (NetworkedAircraft aircraft in downloadingAirplanes.Where(a => a.CurrentReport != null).ToList())
			{
				downloadingAirplanes.Remove(aircraft);
				loadingAirplanes.Add(aircraft);
			}
			if (currentlyLoadingAirplane == null && loadingAirplanes.Count > 0)
			{
				currentlyLoadingAirplane = loadingAirplanes[0];
				loadingAirplanes.RemoveAt(0);
				AircraftDataModel model = models[currentlyLoadingAirplane];
				models.Remove(currentlyLoadingAirplane);
				if (model != null && InfiniteRunwayGame.Instance != null)
					currentlyLoadingAirplane.AircraftDataModel = model;
				ready.Add(currentlyLoadingAirplane);
				currentlyLoadingAirplane = null;
			}
			return ready;
		}
	}
}
