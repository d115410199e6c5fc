/*
 * Holds world-status data: flight positions, per-flight details, active controllers, airport
 * traffic counts, arrivals, departures and flight plans, which WorldStatus gathers into arrays. In
 * this file only FlightPositionEntry is a data contract, so a data-contract serializer reads just
 * its marked members. Many properties are write-only and store into private fields that no code
 * here reads, so values set on them cannot be read back through these classes. The readable
 * members are the auto-properties and the few get accessors shown.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{

	#region World status
	#region Flight tracking

  /// <summary>
  /// The contract serializes the four members marked DataMember; Region has no such attribute and
  /// is left out.
  /// </summary>
  [DataContract]
  public class FlightPositionEntry
  {
    /// <summary>
    /// The coordinate is nullable, so an entry without a latitude stays null instead of reading as
    /// zero, which is itself a valid position.
    /// </summary>
    [DataMember]
    public double? Latitude { get { return latitude; } set { latitude = value; } }
    private double? latitude;

    [DataMember]
    public double? Longitude { get { return longitude; } set { longitude = value; } }
    private double? longitude;

    /// <summary>
    /// Region is write-only and not a data member, so a value set here is neither serialized nor
    /// readable through this class.
    /// </summary>
    public string Region { set { region = value; } }
    private string region;

    /// <summary>
    /// The ICAO code of the airport the flight is bound for.
    /// </summary>
    [DataMember]
    public string Destination { get; set; }

    /// <summary>
    /// The name of the flight's aircraft.
    /// </summary>
    [DataMember]
    public string Aircraft { get; set; }
  }
	/// <summary>
	/// An object containing information about a particular flight.
	/// </summary>
	public class FlightEntry
	{
		/// <summary>
		/// The details of the flight.
		/// </summary>
		public FlightData FlightData { get; set; }

		/// <summary>
		/// Plain class without DataContract; the data is held in private fields.
		/// </summary>
		public string FlightID{ get { return flightID; } set{ flightID = value; } }
		private string flightID;

		public string DisplayName { get { return displayName; } set { displayName = value; } }

		private string displayName;

		/// <summary>
		/// CallSign and the members above it have getters; most members below it only store their
		/// values.
		/// </summary>
		public string CallSign{ get { return callSign; } set{ callSign = value; } }
		private string callSign;

		public string AircraftName { set { aircraftName = value; } }

		private string aircraftName;

		public string FlightPlan { set { flightPlan = value; } }
		private string flightPlan;
		/// <summary>
		/// Altitude, Speed, Track and VerticalSpeed are nullable floats, so a missing reading stays
		/// null rather than becoming zero.
		/// </summary>
		public float? Altitude { set { altitude = value; } }
		private float? altitude;
		/// <summary>
		/// Latitude and Longitude are floats here, while FlightPositionEntry keeps its coordinates
		/// as doubles.
		/// </summary>
		public float? Latitude { get { return latitude; } set { latitude = value; } }
		private float? latitude;
		public float? Longitude { get { return longitude; } set { longitude = value; } }
		private float? longitude;
		/// <summary>
		/// The value is kept as a raw long, and nothing in this file converts it to a time or
		/// relates it to LastReport.
		/// </summary>
		public long LastReportUTC { set { lastReportUTC = value; } }
		private long lastReportUTC;
		public string LastReport { set { lastReport = value; } }

		private string lastReport;

		public float? Speed { set { speed = value; } }
		private float? speed;
		public float? Track { set { track = value; } }

		private float? track;
		public float? VerticalSpeed { set { verticalSpeed = value; } }
		private float? verticalSpeed;
		public string FlightPlanOrigin { set { flightPlanOrigin = value; } }
		private string flightPlanOrigin;
		public string FlightPlanDestination { set { flightPlanDestination = value; } }
		private string flightPlanDestination;
		public string OriginAirport { set { originAirport = value; } }

		private string originAirport;

		public string DestinationAirport { set { destinationAirport = value; } }
		private string destinationAirport;
    public string Region { set { region = value; } }
    private string region;
  }

	/// <summary>
	/// An object containing information about the status of various
	/// aspects about a game world.
	/// </summary>
	public class WorldStatus
	{
		/// <summary>
		/// Each array is write-only and stays null until it is set; Version, GameDate, Atc and
		/// Airports below are the readable members.
		/// </summary>
		public ArrivalsByAirportEntry[] Arrivals { set { arrivals = value; } }
		private ArrivalsByAirportEntry[] arrivals;
		public DeparturesByAirportEntry[] Departures { set { departures = value; } }
		private DeparturesByAirportEntry[] departures;
		public FlightPlanEntry[] FlightPlans { set { flightPlans = value; } }
		private FlightPlanEntry[] flightPlans;
		public FlightPositionEntry[] AllFlights { set { allFlights = value; } }
		private FlightPositionEntry[] allFlights;
		/// <summary>
		/// Each ActiveATCFacility finds its airport by exact float equality with the database
		/// position, so coordinates that differ by any rounding give a null Airport.
		/// </summary>
		public ActiveATCFacility[] ActiveATCFacilities { set { activeATCFacilities = value; } }
		private ActiveATCFacility[] activeATCFacilities;
		public string Version { get; set; }
		public DateTime GameDate { get; set; }
		/// <summary>
		/// Atc and Airports are null until they are set, so a caller must check them before
		/// iterating.
		/// </summary>
		public AtcStation[] Atc { get; set; }
		public AirportAircraftCount[] Airports { get; set; }
	}

	/// <summary>
	/// An air traffic controller on line: the station's call sign, who controls it and since when.
	/// </summary>
	public class AtcStation
	{
		public string Callsign { get; set; }
		public string Controller { get; set; }
		public DateTime Login { get; set; }
		public bool IsVatsim { get; set; }
	}

	/// <summary>
	/// The departures and arrivals of an airport now.
	/// </summary>
	public class AirportAircraftCount
	{
		public string Airport { get; set; }
		/// <summary>
		/// These are plain ints and read as zero until they are set.
		/// </summary>
		public int Departures { get; set; }
		public int Arrivals { get; set; }
	}

	#region airports
	/// <summary>
	/// An object containing information on arriving planes at a given
	/// airport.
	/// </summary>
	public class ArrivalsByAirportEntry
	{
		public string DestinationAirport { set { destinationAirport = value; } }
		private string destinationAirport;
		public int AirplaneCount { set { airplaneCount = value; } }
		private int airplaneCount;
		public string AirplaneList { set { airplaneList = value; } }
		private string airplaneList;

		/// <summary>
		/// This structure will be populated with 
		/// a list of ActiveATCFacilityTypes.
		/// </summary>
		public int[] AvailableATCServices { set { availableATCServices = value; } }
		/// <summary>
		/// Services are kept as raw ints rather than FacilityType values, so no range check applies
		/// to them.
		/// </summary>
		private int[] availableATCServices;
		public string Region { set { region = value; } }
		private string region;
	}
	public class DeparturesByAirportEntry
	{
		public string DepartureAirport{ set{ departureAirport = value; } }
		private string departureAirport;
		public int AirplaneCount { set { airplaneCount = value; } }
		private int airplaneCount;
		public string AirplaneList { set { airplaneList = value; } }
		private string airplaneList;
		/// <summary>
		/// Unlike AvailableATCServices on arrivals, the services needed are kept as a single
		/// string.
		/// </summary>
		public string ATCServicesNeeded { set { atcServicesNeeded = value; } }

		private string atcServicesNeeded;

		public string Region { set { region = value; } }
		private string region;
	}

	#endregion airports
	#region flight plan

	public class FlightPlanEntry
	{
		/// <summary>
		/// The setter converts the DateTime with ToString(), which uses the current culture's
		/// format, so the stored text varies with device settings and loses the DateTime's kind.
		/// </summary>
		public DateTime LastUpdate { set { lastUpdate = value.ToString(); } }
		private string lastUpdate;
		public string Callsign { set { callsign = value; } }
		private string callsign;
		public string Username { set { username = value; } }
		private string username;
		public string Waypoints { set { waypoints = value; } }
		private string waypoints;
		public string From { set { from = value; } }
		private string from;
		public string To { set { to = value; } }
		private string to;
		public string ETEString { set { eteString = value; } }
		private string eteString;
		/// <summary>
		/// Altitude, Speed, Distance and VerticalSpeed are stored as text, and nothing here parses
		/// them or attaches units.
		/// </summary>
		public string Altitude { set { altitude = value; } }
		private string altitude;
		public string Speed { set { speed = value; } }
		private string speed;
		public string UserID { set { userID = value; } }
		private string userID;
		public string Distance { set { distance = value; } }
		private string distance;
		public string VerticalSpeed { set { verticalSpeed = value; } }
		private string verticalSpeed;
		public TimeSpan ETE { set { } }
		public string Aircraft { set { } }
	}
	#endregion

	public class TotalTimeResult
	{
		/// <summary>
		/// The value is write-only and reads as zero in the private field until it is set.
		/// </summary>
		public int TotalTime { set { totalTime = value; } }
		private int totalTime;
	}
	#endregion 
	#endregion
}
