using System.Collections.Generic;
using System;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// This class manages all of the aircraft the user owns.
    /// </summary>
    public class AircraftManager
    {
        /// <summary>
        /// Instance and the private field instance are both set only by the constructor, so each
        /// holds whichever AircraftManager was constructed last.
        /// </summary>
        public static AircraftManager Instance { private set; get; }

        private static AircraftManager instance;

        /// <summary>
        /// Write-only through Aircrafts; stays null until a list is assigned, and the assigned list
        /// is kept by reference, not copied.
        /// </summary>
        List<AircraftDataModel> aircrafts;

        /// <summary>
        /// Sets the list of aircraft.
        /// </summary>
        /// <value>The aircrafts.</value>
        public List<AircraftDataModel> Aircrafts { set { aircrafts = value;  } }

        /// <summary>
        /// Gets or sets the weight and balance settings.
        /// </summary>
        /// <value>The weight and balance.</value>
        public WeightAndBalanceSettings WeightAndBalance { set { weightAndBalance = value;  } }
        WeightAndBalanceSettings weightAndBalance;

        /// <summary>
        /// Constructing a second manager replaces the shared instance rather than failing.
        /// </summary>
        public AircraftManager()
        {
            instance = this;
            Instance = this;
        }

        /// <summary>
        /// Loads the aircraft.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Never assigned, so it stays null.
        /// </summary>
        static Func<AircraftDataModel, string> splitter;
    }
}
