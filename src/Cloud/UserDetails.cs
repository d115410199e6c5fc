/*
 * Data contracts for user profiles, pilot statistics, ATC settings, rankings and position reports,
 * exchanged with the cloud service through DataContractSerializer. In each class the DataMember
 * properties form the wire shape. Members without DataMember, such as UserDetails.RankString and
 * GradeLevel, PilotStats.TotalTime and PositionReport.Location, are left out. UserDetails nests
 * one PilotStats, and ATCSettings carries the GradeLevel and ATCRatings tables. GradeLevel's Min
 * and Max per-period members share the short, medium and long period names of the PilotStats
 * counters. UserDetailsRequest and RankingRequest carry only their query parameters.
 */
using System;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway.Cloud {
    [DataContract()]
    public class UserDetails {
        private string userID;
        private int onlineFlights;
        private int violations;
        private float skills;
        private float standing;
        private int landingCount;
        private float flightTime;
        private string name;
        private string rankString;
        private string rolesString;
        private PilotStats pilotStats;
        private int atcActions;
        private int atcRating;
        private float atcUserRatings;
        private int gradeLevel;
        /// <summary>
        /// rank is protected, not private, so derived classes can reach the value directly.
        /// </summary>
        protected int rank;
        private string[] groups;
        [DataMember()]
        public string UserID { set { } }
        /// <summary>
        /// The account's identifier, call sign (IFC), user name and status, which a login reads.
        /// </summary>
        [DataMember()]
        public string Id { get; set; }
        [DataMember()]
        public string IFC { get; set; }
        [DataMember()]
        public string Username { get; set; }
        [DataMember()]
        public short AccountStatus { get; set; }
        [DataMember()]
        public int OnlineFlights { set { } }
        [DataMember()]
        public int Violations { set { } }
        /// <summary>
        /// lastFlight is a public field with no DataMember, so it is not serialized; only the
        /// LastFlight property below belongs to the contract.
        /// </summary>
        public long lastFlight;
        [DataMember()]
        public long LastFlight { set { } }
        public DateTime LastFlightDate { set { } }
        [DataMember()]
        public float Skills { set { } }
        [DataMember()]
        public float Standing { get { return standing; } set { standing = value; } }
        [DataMember()]
        public int LandingCount { set { } }
        [DataMember()]
        public float FlightTime { set { } }
        [DataMember()]
        public string Name { set { } }
        /// <summary>
        /// DataContractSerializer serializes a non-public member once it carries DataMember, so
        /// Rank is part of the contract even though code outside the class hierarchy cannot set it.
        /// </summary>
        [DataMember()]
        protected int Rank { set { } }
        public string RankString { set { } }
        [DataMember()]
        public string RolesString { set { } }
        [DataMember()]
        public string[] Groups { set { } }
        [DataMember()]
        public int ATCActions { set { } }
        [DataMember()]
        public int ATCRating { set { } }
        [DataMember()]
        public float ATCUserRatings { set { } }
        /// <summary>
        /// PilotStats is a nested DataContract. A null pilotStats is written as a nil element and
        /// comes back null, so readers of PilotStats must handle null.
        /// </summary>
        [DataMember()]
        public PilotStats PilotStats { get { return pilotStats; } set { pilotStats = value; } }
        public int GradeLevel { set { } }
    }


    [DataContract()]
    public class PilotStats {
        private int ghostingCountShortPeriod;
        private int violationsShortPeriod;
        private int ghostingCountMediumPeriod;
        private int violationsMediumPeriod;
        private int landingCountLongPeriod;
        private int flightTimeLongPeriod;
        private int totalXP;
        private int totalLandings;
        private int totalFlightTime;
        private int gradeLevel;
        private string gradeLevelString;
        /// <summary>
        /// PilotStats holds only counts. No period length or date range is stored with them, while
        /// GradeLevel carries ShortPeriod, MediumPeriod and LongPeriod values under the same period
        /// names.
        /// </summary>
        [DataMember()]
        public int GhostingCountShortPeriod { get { return ghostingCountShortPeriod; } set { ghostingCountShortPeriod = value; } }
        [DataMember()]
        public int ViolationsShortPeriod { get { return violationsShortPeriod; } set { violationsShortPeriod = value; } }
        [DataMember()]
        public int GhostingCountMediumPeriod { get { return ghostingCountMediumPeriod; } set { ghostingCountMediumPeriod = value; } }
        [DataMember()]
        public int ViolationsMediumPeriod { get { return violationsMediumPeriod; } set { violationsMediumPeriod = value; } }
        [DataMember()]
        public int LandingCountLongPeriod { set { } }
        [DataMember()]
        public int FlightTimeLongPeriod { set { } }
        [DataMember()]
        public int TotalXP { set { } }
        [DataMember()]
        public int TotalLandings { get { return totalLandings; } set { totalLandings = value; } }
        [DataMember()]
        public int TotalFlightTime { get { return totalFlightTime; } set { totalFlightTime = value; } }
        /// <summary>
        /// TotalTime, GradeLevel and GradeLevelString carry no DataMember, so deserialization does
        /// not fill gradeLevel; it stays 0 until code assigns it.
        /// </summary>
        public TimeSpan TotalTime { set { } }
        public int GradeLevel { get { return gradeLevel; } set { gradeLevel = value; } }
        public string GradeLevelString { set { } }
    }


    [DataContract()]
    public class UserDetailsRequest {
        private string[] userIDs;
        private bool forceRefresh;
        /// <summary>
        /// The ids are strings in an array, so one request can name several users; ForceRefresh is
        /// a flag sent alongside them.
        /// </summary>
        [DataMember()]
        public string[] UserIDs { set { } }
        [DataMember()]
        public bool ForceRefresh { set { } }
    }


    [DataContract()]
    public class ATCSettings {
        private ATCRatings[] atcRatings;
        private GradeLevel[] gradeLevels;
        [DataMember()]
        public ATCRatings[] ATCRatings { set { } }
        /// <summary>
        /// GradeLevels is the only readable member of ATCSettings. The array keeps the order in
        /// which it was received, and nothing here sorts it by Id.
        /// </summary>
        [DataMember()]
        public GradeLevel[] GradeLevels { get { return gradeLevels; } set { gradeLevels = value; } }
    }


    /// <summary>
    /// Name and Id identify a grade. Of its Min and Max members, only MinFlightTime and
    /// MinLandingCount have getters. The three period lengths are doubles, while every count is an
    /// int.
    /// </summary>
    [DataContract()]
    public class GradeLevel {
        private string name;
        private int id;
        private int minXP;
        private int minFlightTime;
        private int minLandingCount;
        private int maxReportsShortPeriod;
        private int maxViolationsShortPeriod;
        private int maxReportsMediumPeriod;
        private int maxViolationsMediumPeriod;
        private int minFlightTimeLongPeriod;
        private int minLandingCountLongPeriod;
        private double longPeriod;
        private double mediumPeriod;
        private double shortPeriod;

        [DataMember()]
        public string Name { get { return name; } set { name = value; } }
        [DataMember()]
        public int Id { get { return id; } set { id = value; } }
        [DataMember()]
        public int MinXP { set { } }
        [DataMember()]
        public int MinFlightTime { get { return minFlightTime; } set { minFlightTime = value; } }
        [DataMember()]
        public int MinLandingCount { get { return minLandingCount; } set { minLandingCount = value; } }
        [DataMember()]
        public int MaxReportsShortPeriod { set { } }
        [DataMember()]
        public int MaxViolationsShortPeriod { set { } }
        [DataMember()]
        public int MaxReportsMediumPeriod { set { } }
        [DataMember()]
        public int MaxViolationsMediumPeriod { set { } }
        [DataMember()]
        public int MinFlightTimeLongPeriod { set { } }
        [DataMember()]
        public int MinLandingCountLongPeriod { set { } }
        [DataMember()]
        public double LongPeriod { set { } }
        [DataMember()]
        public double MediumPeriod { set { } }
        [DataMember()]
        public double ShortPeriod { set { } }
    }


    [DataContract()]
    public class ATCRatings {
        private int index;
        private string name;
        [DataMember()]
        public int Index { set { } }
        [DataMember()]
        public string Name { set { } }
    }
    
    [DataContract()]
    public class RankingRequest {
        private InfiniteFlight.DataTypes.TimeScope scope;
        private RankingType rankingType;
        [DataMember()]
        public InfiniteFlight.DataTypes.TimeScope Scope { set { } }
        [DataMember()]
        public RankingType RankingType { set { } }
    }


    [DataContract()]
    public class RankingResult {
        private string displayName;
        private double value;
        private string userID;
        private string valueString;

        [DataMember()]
        public string DisplayName { get { return displayName; } set { displayName = value; } }
        [DataMember()]
        public string Callsign { get; set; }
        [DataMember()]
        public string UserID { set { } }
        /// <summary>
        /// The getter returns the field, since a getter has no value parameter. The setter needs
        /// this.value because there value is the incoming argument and would shadow the field.
        /// </summary>
        [DataMember()]
        public double Value { get { return value; } set { this.value = value; } }
        public string ValueString { set { } }
    }


    [DataContract()]
    public class PositionReport {
        private string id;
        private string flightID;
        private double latitude;
        private double longitude;
        private double altitude;
        private double speed;
        private double track;
        private double verticalSpeed;
        /// <summary>
        /// Name = "id" makes this member serialize as a lowercase id element, while every other
        /// member keeps its property name, so matching the service's payload depends on that
        /// casing.
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get { return id; } set { id = value; } }
        [DataMember()]
        public string FlightID { set { } }
        [DataMember()]
        public double Latitude { get { return latitude; } set { latitude = value; } }
        [DataMember()]
        public double Longitude { get { return longitude; } set { longitude = value; } }
        [DataMember()]
        public DateTime Date { set { } }
        [DataMember()]
        public double Altitude { get { return altitude; } set { altitude = value; } }
        [DataMember()]
        public double Speed { get { return speed; } set { speed = value; } }
        [DataMember()]
        public double Track { get { return track; } set { track = value; } }
        [DataMember()]
        public double VerticalSpeed { get { return verticalSpeed; } set { verticalSpeed = value; } }

        /// <summary>
        /// Where the report puts the aircraft in the scene, and its velocity there.
        /// </summary>
        public Microsoft.Xna.Framework.Vector3 Location;
        /// <summary>
        /// Location and Velocity carry no DataMember, so they are not serialized; after
        /// deserialization both hold Vector3.Zero until they are set.
        /// </summary>
        public Microsoft.Xna.Framework.Vector3 Velocity;
    }
}
