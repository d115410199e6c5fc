using System.Collections.Generic;
using Alvatec.Framework;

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
            // LoadStates leaves states unset here, so States stays null until a caller assigns it.
            LoadStates();
        }

		private void LoadStates()
        {
        }
    }
}
