using Alvatec.InfiniteRunway.ATC;
using System.Collections.Generic;
using System;
using System.IO;
using Alvatec.InfiniteRunway.Core;
using Newtonsoft.Json;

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
        /// Stays null until Load or Aircrafts assigns a list, and the assigned list is kept by
        /// reference, not copied.
        /// </summary>
        List<AircraftDataModel> aircrafts;

        /// <summary>
        /// Sets the list of aircraft.
        /// </summary>
        /// <value>The aircrafts.</value>
        public List<AircraftDataModel> Aircrafts { get { return aircrafts; } set { aircrafts = value;  } }

        /// <summary>
        /// Gets or sets the weight and balance settings.
        /// </summary>
        /// <value>The weight and balance.</value>
        public WeightAndBalanceSettings WeightAndBalance { get { return weightAndBalance; } set { weightAndBalance = value;  } }
        WeightAndBalanceSettings weightAndBalance;

        /// <summary>
        /// The live world of the flight, whose disconnections the simulator follows.
        /// </summary>
        public NetworkedATCWorld ConnectionQueue { get; set; }

        /// <summary>
        /// Ends the manager's part in the flight: it follows no world any more.
        /// </summary>
        public void Destroy()
        {
            this.ConnectionQueue = null;
        }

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
            // The list names each aircraft's definition file, found in the same folder; the weights
            // and fuel kept from earlier flights then go onto the definitions.
            var folder = System.IO.Path.Combine(FileSystem.ContentRoot, "Aircraft");
            aircrafts = JsonConvert.DeserializeObject<List<AircraftDataModel>>(File.ReadAllText(System.IO.Path.Combine(folder, "Aircraft.json")));
            weightAndBalance = WeightAndBalanceSettings.LoadData();
            for (int i = 0; i < aircrafts.Count; i++)
            {
                aircrafts[i].Index = i;
                // A downloadable aircraft is on this device once its package is installed; the
                // package's definition is the one read.
                string installed = System.IO.Path.Combine(FileSystem.DocumentsRoot, "Content", "Aircraft", aircrafts[i].Path);
                aircrafts[i].Configuration = JsonConvert.DeserializeObject<AircraftConfiguration>(File.ReadAllText(File.Exists(installed) ? installed : System.IO.Path.Combine(folder, aircrafts[i].Path)));
                aircrafts[i].Downloaded = !aircrafts[i].Downloadable || File.Exists(installed);
                weightAndBalance.Apply(aircrafts[i].Configuration);
            }
        }

        /// <summary>
        /// Never assigned, so it stays null.
        /// </summary>
        static Func<AircraftDataModel, string> splitter;
    }
}
