using System;
using System.ComponentModel;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// A local representation of a configured aircraft.  Combines the aircraft configuratin and
	/// custom metadata like images.
	/// </summary>
	public class AircraftDataModel : ProductInformation
	{
		/// <summary>
		/// Held by reference; later changes to the assigned configuration show through this model.
		/// </summary>
		private AircraftConfiguration configuration;

		/// <summary>
		/// When a mission was last started with this aircraft (UTC ticks), and that mission: the
		/// one whose completion the aircraft can earn.
		/// </summary>
		public long LastMissionStarted { get; set; }
		public string MissionCompletionAvailable { get; private set; }

		public void RecomputeMissionCompletedAvailability(string mission)
		{
			MissionCompletionAvailable = mission;
		}

		/// <summary>
		/// Sets the configuration.
		/// </summary>
		/// <value>The configuration.</value>
		public AircraftConfiguration Configuration { get { return configuration; } set { configuration = value; } }

		private string path;

		/// <summary>
		/// Sets the path.
		/// </summary>
		/// <value>The path.</value>
		public string Path { get { return path; } set { path = value; } }

		/// <summary>
		/// Gets the remote path.
		/// </summary>
		/// <value>The remote path.</value>
		public override string RemotePath { get { return shortName;} }

		/// <summary>
		/// Also returned as RemotePath, so changing the short name changes where the item is looked
		/// up remotely.
		/// </summary>
		private string shortName;

		/// <summary>
		/// Sets the short name.
		/// </summary>
		/// <value>The short name.</value>
		public string ShortName { get { return shortName; } set { shortName = value; } }

		/// <summary>
		/// This Index hides the base Index rather than overriding it, so the two fields can hold
		/// different values depending on the reference type used to set them.
		/// </summary>
		private int index;

		/// <summary>
		/// Gets or sets the index.  The index is the order it was installed.
		/// </summary>
		/// <value>The index.</value>
		public int Index { get { return index; } set { index = value; } }

		private bool missionAirplaneOnly;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is mission airplane only.
		/// </summary>
		/// <value><c>true</c> if is mission airplane only; otherwise, <c>false</c>.</value>
		public bool MissionAirplaneOnly { get { return missionAirplaneOnly; } set { missionAirplaneOnly = value; } }

		/// <summary>
		/// Held by reference and may be null or empty; nothing here checks that exactly one livery
		/// is marked IsDefault.
		/// </summary>
		private LiveryDefinition[] liveries;

		/// <summary>
		/// Gets the liveries.
		/// </summary>
		/// <value>The liveries.</value>
		public LiveryDefinition[] Liveries { get { return liveries; } set { liveries = value; } }

		/// <summary>
		/// Sets VMO.  If this isn't set, is 0.
		/// </summary>
		/// <value>The vmo.</value>
		public float VMO;

		/// <summary>
		/// Sets MMO.  If this isn't set, is 0.
		/// </summary>
		/// <value>The mmo.</value>
		public float MMO;

		string description;

		/// <summary>
		/// Sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get { return description; } set { description = value; } }

		private AirplaneCapabilities capabilities;

		/// <summary>
		/// Gets or sets the capabilities.
		/// </summary>
		/// <value>The capabilities.</value>
		public AirplaneCapabilities Capabilities { get { return capabilities; } set { capabilities = value; } }

		/// <summary>
		/// The @ prefix is needed because class is a C# keyword.
		/// </summary>
		private AircraftClass @class;

		/// <summary>
		/// Gets or sets the class.
		/// </summary>
		/// <value>The class.</value>
		public AircraftClass Class { get { return @class; } set { @class = value; } }

		bool isUsingUberInCockpit;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is using uber in cockpit.
		/// </summary>
		/// <value><c>true</c> if is using uber in cockpit; otherwise, <c>false</c>.</value>
		public bool IsUsingUberInCockpit { get { return isUsingUberInCockpit; } set { isUsingUberInCockpit = value; } }

		bool isUsingUberOutside;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is using uber outside.
		/// </summary>
		/// <value><c>true</c> if is using uber outside; otherwise, <c>false</c>.</value>
		public bool IsUsingUberOutside { get { return isUsingUberOutside; } set { isUsingUberOutside = value; } }

		bool isSingleSided;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is single sided.
		/// </summary>
		/// <value><c>true</c> if is single sided; otherwise, <c>false</c>.</value>
		public bool IsSingleSided { get { return isSingleSided; } set { isSingleSided = value; } }

		/// <summary>
		/// Stored as given with no range check, so it can be negative or past the end of whatever
		/// list it indexes.
		/// </summary>
		int stallSectionIndex;

		/// <summary>
		/// Gets or sets the index of the stall section.
		/// </summary>
		/// <value>The index of the stall section.</value>
		public int StallSectionIndex { get { return stallSectionIndex; } set { stallSectionIndex = value; } }

		bool disableEmissiveMapDuringDay;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is disabling emissive map during day.
		/// </summary>
		/// <value><c>true</c> if is disabling emissive map during day; otherwise, <c>false</c>.</value>
		public bool DisableEmissiveMapDuringDay { get { return disableEmissiveMapDuringDay; } set { disableEmissiveMapDuringDay = value; } }

        /// <summary>
        /// The explicit false initializer has the same effect as the default value.
        /// </summary>
        bool isInterpolated = false;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is interpolated.
        /// </summary>
        /// <value><c>true</c> if is interpolated; otherwise, <c>false</c>.</value>
        public bool IsInterpolated { get { return isInterpolated; } set { isInterpolated = value; } }

        string aircraftTypeDesignator;

        /// <summary>
        /// Gets or sets the aircraft type designator.
        /// </summary>
        /// <value>The aircraft type designator.</value>
        public string AircraftTypeDesignator { get { return aircraftTypeDesignator; } set { aircraftTypeDesignator = value; } }

        /// <summary>
        /// What a networked aircraft of this type shows: its model's look, its TCAS level, the
        /// parts file of its model, and the next waypoint and altitude given to it.
        /// </summary>
        public ATC.AirplaneModelState? ModelState { get; set; }
        public int Bank { get; set; }
        public string PartsFilePath { get { return path; } }
        public string CurrentNextWaypoint { get; set; }
        public int AssignedAltitude { get; set; }
    }
}
