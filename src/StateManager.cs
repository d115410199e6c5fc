using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds the list of saved situations; the constructor runs the load so States is filled before
    /// first use.
    /// </summary>
    public class StateManager
    {
        IEnumerable<Situation> states;

		public IEnumerable<Situation> States
        {
            set
            {
                states = value;
            }
            get
            {
                return states;
            }
        }

		public StateManager()
        {
            LoadStates();
        }

		/// <summary>
		/// The situations kept on this device: the one the setup menu last kept, if any.
		/// </summary>
		private void LoadStates()
        {
            string kept = LocalSettings.Instance.SharedSituation;
            states = kept == null ? new Situation[0] : new[] { JsonConvert.DeserializeObject<Situation>(kept) };
        }
    }
}
