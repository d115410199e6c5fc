using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
#if LIVE
using Alvatec.InfiniteRunway.Social;
#endif
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.IFAPI
{
    #region Server exchange protocol
    /// <summary>
    /// Serialized names come from the property names, so renaming any DataMember property changes
    /// the key that companion apps receive.
    /// </summary>
    [DataContract]
    public class APIServerInfo
    {
        private string _address;
        [DataMember]
        public string Address { get { return _address; } set { _address = value; } }

        private int _port;
        [DataMember]
        public int Port { get { return _port; } set { _port = value; } }

    }
    #endregion

    #region Messages exchange protocol

    /// <summary>
    /// KnownType lets an APIAircraftState be serialized or read back where the declared type is
    /// APIResponse.
    /// </summary>
    [DataContract]
#if LIVE
    [KnownType(typeof(APIAircraftState))]
#endif
    public class APIResponse
    {
        private APIResult _result;
        [DataMember]
        public APIResult Result { get { return _result; } set { _result = value; } }

        private string _type;
        [DataMember]
        public string Type { get { return _type; } set { _type = value; } }
    }

    [DataContract]
    public class IFAPIStatus : APIResponse
    {
        private string _appVersion;
        [DataMember]
        public string AppVersion { get { return _appVersion; } set { _appVersion = value; } }

        private string _apiVersion;
        [DataMember]
        public string ApiVersion { get { return _apiVersion; } set { _apiVersion = value; } }

        private string _loggedInUser;
        [DataMember]
        public string LoggedInUser { get { return _loggedInUser; } set { _loggedInUser = value; } }

        private int _displayWidth;
        [DataMember]
        public int DisplayWidth { get { return _displayWidth; } set { _displayWidth = value; } }

        private int _displayHeight;
        [DataMember]
        public int DisplayHeight { get { return _displayHeight; } set { _displayHeight = value; } }

        private string _deviceName;
        [DataMember]
        public string DeviceName { get { return _deviceName; } set { _deviceName = value; } }
    }

    /// <summary>
    /// Not an APIResponse, so it has no Result or Type of its own; it is sent as an element of
    /// APIFrequencyInfoList.
    /// </summary>
    [DataContract]
    public class APIFrequencyInfo
    {
        private string _type;
        [DataMember]
        public string Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// Longitude is declared before Latitude here, the reverse of APIWaypoint; without Order
        /// set, data contract members serialize alphabetically, so both come out in the same order.
        /// </summary>
        private double _longitude;
        [DataMember]
        public double Longitude { get { return _longitude; } set { _longitude = value; } }

        private double _latitude;
        [DataMember]
        public double Latitude { get { return _latitude; } set { _latitude = value; } }

        /// <summary>
        /// Kept as an int, so the value has no fractional part on the wire; both sides must agree
        /// on its scale.
        /// </summary>
        private int _integerFrequency;
        [DataMember]
        public int IntegerFrequency { get { return _integerFrequency; } set { _integerFrequency = value; } }

        /// <summary>
        /// Guid is a value type, so an unset ID is still sent rather than left out.
        /// </summary>
        private Guid _frequencyID;
        [DataMember]
        public Guid FrequencyID { get { return _frequencyID; } set { _frequencyID = value; } }

        private string _facilityCode;
        [DataMember]
        public string FacilityCode { get { return _facilityCode; } set { _facilityCode = value; } }

        /// <summary>
        /// The frequency tuned (MHz), its station and the airport of its facility, as the current
        /// frequency command gives them.
        /// </summary>
        public double Frequency { get; set; }
        public string StationName { get; set; }
        public string FacilityName { get; set; }
    }

    [DataContract]
    public class APIFrequencyInfoList : APIResponse
    {
        private APIFrequencyInfo[] _frequencies;
        [DataMember]
        public APIFrequencyInfo[] Frequencies { get { return _frequencies; } set { _frequencies = value; } }
    }

    [DataContract]
    public class APIWaypoint
    {
        private double _latitude;
        [DataMember]
        public double Latitude { get { return _latitude; } set { _latitude = value; } }

        private double _longitude;
        [DataMember]
        public double Longitude { get { return _longitude; } set { _longitude = value; } }

        private string _name;
        [DataMember]
        public string Name { get { return _name; } set { _name = value; } }

        private string _code;
        [DataMember]
        public string Code { get { return _code; } set { _code = value; } }

        /// <summary>
        /// The altitude to cross the waypoint at, in meters.
        /// </summary>
        [DataMember]
        public float Altitude { get; set; }

        [DataMember]
        public bool IsAirport { get; set; }
    }

    [DataContract]
    public class APIFlightPlan : APIResponse
    {
        /// <summary>
        /// Array order survives serialization, so the waypoint sequence is carried only by
        /// position.
        /// </summary>
        private APIWaypoint[] _waypoints;
        [DataMember]
        public APIWaypoint[] Waypoints { get { return _waypoints; } set { _waypoints = value; } }
    }

    [DataContract]
    public class APIATCMessage : APIResponse
    {
        private bool _received;
        [DataMember]
        public bool Received { get { return _received; } set { _received = value; } }

        private Guid _emitterID;
        [DataMember]
        public Guid EmitterID { get { return _emitterID; } set { _emitterID = value; } }

        private string _emitterUserName;
        [DataMember]
        public string EmitterUserName { get { return _emitterUserName; } set { _emitterUserName = value; } }

        private string _emitterCallsign;
        [DataMember]
        public string EmitterCallsign { get { return _emitterCallsign; } set { _emitterCallsign = value; } }

        private string _message;
        [DataMember]
        public string Message { get { return _message; } set { _message = value; } }

        private string _synthesizableMessage;
        [DataMember]
        public string SynthesizableMessage { get { return _synthesizableMessage; } set { _synthesizableMessage = value; } }

        private Guid _frequencyID;
        [DataMember]
        public Guid FrequencyID { get { return _frequencyID; } set { _frequencyID = value; } }

        private string _frequencyName;
        [DataMember]
        public string FrequencyName { get { return _frequencyName; } set { _frequencyName = value; } }
    }

    [DataContract]
    public class CallParameter
    {
        private string _name;
        [DataMember]
        public string Name { get { return _name; } set { _name = value; } }

        private string _value;
        [DataMember]
        public string Value { get { return _value; } set { _value = value; } }
    }

    [DataContract]
    public class APICall
    {
        /// <summary>
        /// The field is named _commandName, but the member is serialized as Command, after the
        /// property.
        /// </summary>
        private string _commandName;

        [DataMember]
        public string Command
        {
            get { return _commandName; }
            set { _commandName = value; }
        }

        /// <summary>
        /// Parameters are name/value string pairs, so any typed value must be turned into text by
        /// the caller.
        /// </summary>
        private CallParameter[] _parameters;
        [DataMember]
        public CallParameter[] Parameters { get { return _parameters; } set { _parameters = value; } }
    }

    [DataContract]
    public class GetValueResponse : APIResponse
    {
        private CallParameter[] _parameters;

        /// <summary>
        /// Uses the same CallParameter pairs as APICall, so a call and this response share one
        /// name/value shape.
        /// </summary>
        [DataMember]
        public CallParameter[] Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }
    }

    [DataContract]
    public class WeatherReports : APIResponse
    {
        private WeatherReport[] _reports;
        [DataMember]
        public WeatherReport[] Reports { get { return _reports; } set { _reports = value; } }
    }

#if LIVE
    [DataContract]
    public class LiveAirplaneList : APIResponse
    {
        private AirplaneInfo[] _airplanes;

        [DataMember]
        public AirplaneInfo[] Airplanes
        {
            get { return _airplanes; }
            set { _airplanes = value; }
        }
    }
#endif

    [DataContract]
    public class FacilityList : APIResponse
    {
        private FacilityInfo[] _facilities;
        [DataMember]
        public FacilityInfo[] Facilities { get { return _facilities; } set { _facilities = value; } }
    }

    /// <summary>
    /// Not an APIResponse, so it has no Result or Type; it is sent inside FacilityList.
    /// </summary>
    [DataContract]
    public class FacilityInfo
    {
        private string _type;
        [DataMember]
        public string Type { get { return _type; } set { _type = value; } }

        private string _name;
        [DataMember]
        public string Name { get { return _name; } set { _name = value; } }

        private int _integerFrequency;
        [DataMember]
        public int IntegerFrequency { get { return _integerFrequency; } set { _integerFrequency = value; } }

        private string _airportName;
        [DataMember]
        public string AirportName { get { return _airportName; } set { _airportName = value; } }

        private Guid _id;
        [DataMember]
        public Guid ID { get { return _id; } set { _id = value; } }

        private string _username;
        [DataMember]
        public string Username { get { return _username; } set { _username = value; } }

        private Guid _userID;
        [DataMember]
        public Guid UserID { get { return _userID; } set { _userID = value; } }

        /// <summary>
        /// Only the name marks this as UTC; the setter stores the value as given, without
        /// conversion.
        /// </summary>
        private DateTime _startTimeUTC;
        [DataMember]
        public DateTime StartTimeUTC { get { return _startTimeUTC; } set { _startTimeUTC = value; } }
    }

    [DataContract]
    public class ATCMessage
    {
        private string _text;
        [DataMember]
        public string Text { get { return _text; } set { _text = value; } }

        /// <summary>
        /// The call sign and user of who sent it.
        /// </summary>
        public string Author { get; set; }
        public string Uid { get; set; }
    }

    [DataContract]
    public class ATCMessageList : APIResponse
    {
        private ATCMessage[] _atcMessages;
        [DataMember]
        public ATCMessage[] ATCMessages { get { return _atcMessages; } set { _atcMessages = value; } }
    }
    #endregion
}
