/*
 * Enumerations shared across the program. Those marked ProtoContract and ProtoEnum are for
 * protobuf-net, which writes an enum as its integer value. Those marked DataContract and
 * EnumMember are for data contract serialization, which writes the member name. For these,
 * renumbering or renaming a member changes what is stored or sent. The two Flags enums give each
 * member its own bit, so members can be combined.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    public enum ATCSelectionStage
    {
        Airplane = 0,
        Frequency = 1,
        Message = 2,
        Options = 3,
        Send = 4,
    }

    public enum AircraftClass
    {
        SingleEnginePiston = 0,
        MultiEnginePiston = 1,
        SingleEngineTurboProp = 2,
        MultiEngineTurboProp = 3,
        Warbird = 4,
        MilitaryJet = 5,
        LightJet = 6,
        MediumJet = 7,
        HeavyJet = 8,
    }

    /// <summary>
    /// Quality tiers rise with the value, from Low 0 to VeryHigh 3, so two tiers can be compared as
    /// numbers.
    /// </summary>
    [ProtoContract]
    public enum AircraftQuality
    {
        [ProtoEnum]
        Low = 0,
        [ProtoEnum]
        Medium = 1,
        [ProtoEnum]
        High = 2,
        [ProtoEnum]
        VeryHigh = 3,
    }

    /// <summary>
    /// One bit per member: HDTextures | Liveries is 5, and HasFlag(Liveries) is then true.
    /// Animations (16) and NoAnimations (32) are separate bits, so a value can carry both.
    /// </summary>
    [Flags]
    public enum AirplaneCapabilities
    {
        HDTextures = 1,
        VirtualCockpit = 2,
        Liveries = 4,
        WeightAndBalance = 8,
        Animations = 16,
        NoAnimations = 32,
        FourKTextures = 64,
        WingFlex = 128,
    }

    public enum AirportClassification
    {
    }

    [ProtoContract]
    public enum AirportQuality
    {
        [ProtoEnum]
        Low = 0,
        [ProtoEnum]
        Medium = 1,
        [ProtoEnum]
        High = 2,
    }

    /// <summary>
    /// Carries both sets of serializer attributes, so each member's number and name both become
    /// part of stored data; the order of the two attributes on a member has no effect.
    /// </summary>
    [ProtoContract]
    [DataContract]
    public enum AnimationType
    {
        [ProtoEnum]
        [EnumMember]
        LeftAileron = 0,
        [ProtoEnum]
        [EnumMember]
        RightAileron = 1,
        [EnumMember]
        [ProtoEnum]
        Elevator = 2,
        [ProtoEnum]
        [EnumMember]
        Rudder = 3,
        [ProtoEnum]
        [EnumMember]
        Spoilers = 4,
        [EnumMember]
        [ProtoEnum]
        LandingGear = 5,
        [EnumMember]
        [ProtoEnum]
        Reverse = 6,
        [ProtoEnum]
        [EnumMember]
        LeftFlap = 7,
        [EnumMember]
        [ProtoEnum]
        RightFlap = 8,
        [EnumMember]
        [ProtoEnum]
        Throttle1 = 9,
        [ProtoEnum]
        [EnumMember]
        Throttle2 = 10,
        [EnumMember]
        [ProtoEnum]
        Throttle3 = 11,
        [ProtoEnum]
        [EnumMember]
        Throttle4 = 12,
        [ProtoEnum]
        [EnumMember]
        WingFlexRight = 13,
        [EnumMember]
        [ProtoEnum]
        WingFlexLeft = 14,
    }

    /// <summary>
    /// The sign-in services an account can come from, written by protobuf-net as 0 to 6.
    /// </summary>
    [ProtoContract]
    public enum AuthProvider
    {
        [ProtoEnum]
        MicrosoftAccount = 0,
        [ProtoEnum]
        Google = 1,
        [ProtoEnum]
        Twitter = 2,
        [ProtoEnum]
        Facebook = 3,
        [ProtoEnum]
        WindowsAzureActiveDirectory = 4,
        [ProtoEnum]
        InfiniteFlight = 5,
        [ProtoEnum]
        Email = 6,
    }

    public enum ColumnType
    {
        WPT = 0,
        DTK = 1,
        DST = 2,
        CUMDST = 3,
        ETE = 4,
        CUMETE = 5,
    }

    /// <summary>
    /// Shares values 0 to 2 with FrequencyState but differs at 3, Error here and Observer there, so
    /// a cast by value between the two does not carry that member.
    /// </summary>
    public enum ConnectionStatus
    {
        Offline = 0,
        Connecting = 1,
        Online = 2,
        Error = 3,
    }

    [ProtoContract]
    [DataContract]
    public enum ControlSensitivity
    {
        [ProtoEnum]
        [EnumMember]
        Normal = 0,
        [ProtoEnum]
        [EnumMember]
        Low = 1,
        [ProtoEnum]
        [EnumMember]
        High = 2,
    }

    /// <summary>
    /// The values match the numbers in the names, and Never is 5000. TwoSecond is listed last, so
    /// listing order is not value order, and sorting by value puts TwoSecond first.
    /// </summary>
    [DataContract]
    public enum ControlsTimeout
    {
        [EnumMember]
        [ProtoEnum]
        FiveSeconds = 5,
        [EnumMember]
        [ProtoEnum]
        TenSeconds = 10,
        [ProtoEnum]
        [EnumMember]
        Never = 5000,
        [ProtoEnum]
        [EnumMember]
        TwoSecond = 2,
    }

    public enum DeclutterLevel
    {
        All = 0,
        One = 1,
        Two = 2,
    }

    public enum Dock
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        Center = 4,
    }

    public enum FacilityState
    {
        Unknown = 0,
        Available = 1,
        NotQualified = 2,
        Occupied = 3,
    }

    /// <summary>
    /// Numbered 0 to 33 with no gaps; Unknown is 0, the default of an unset field.
    /// </summary>
    public enum FlightDataType
    {
        Unknown = 0,
        Airspeed = 1,
        Altitude = 2,
        Heading = 3,
        VerticalSpeed = 4,
        AltitudeAGL = 5,
        GroundSpeed = 6,
        GForces = 7,
        HeadingTrue = 8,
        FlightPlanDistanceToDest = 9,
        FlightPlanETEToNext = 10,
        FlightPlanETEToDest = 11,
        FlightPlanLegOffset = 12,
        FlightPlanDistanceToNext = 13,
        FlightPlanBearingToNext = 14,
        FlightPlanNextWaypoint = 15,
        NearestAirport = 16,
        AirplaneLoad = 17,
        ConnectionState = 18,
        NearestTraffic = 19,
        AssignedRunway = 20,
        CurrentFrequency = 21,
        Server = 22,
        WeatherWinds = 23,
        WeatherTemperature = 24,
        WeatherPressure = 25,
        WeatherVisibility = 26,
        NetworkType = 27,
        BatteryStatus = 28,
        LocalTime = 29,
        ZuluTime = 30,
        FlightTime = 31,
        N1 = 32,
        Yoke = 33,
    }

    public enum FrequencyState
    {
        Offline = 0,
        Connecting = 1,
        Online = 2,
        Observer = 3,
    }

    /// <summary>
    /// Unknown is 0, the default, so an unset value reads as Unknown.
    /// </summary>
    public enum GLESVersion
    {
        Unknown = 0,
        v20 = 1,
        v30 = 2,
    }

    public enum HeaderPosition
    {
        Top = 0,
        Bottom = 1,
    }

    public enum HoldTurnDirection
    {
        Left = 0,
        Right = 1,
    }

    public enum IntersectionType
    {
        Disjoint = 0,
        Contains = 1,
        Intersects = 2,
    }

    public enum ItemType
    {
        Road = 0,
        Natural = 1,
        Waterway = 2,
        Coastline = 3,
        Urban = 4,
        Airport = 5,
        Taxiways = 6,
    }

    public enum JogAlignment
    {
        Top = 0,
        Left = 1,
        Right = 2,
    }

    public enum JogItemsAlignment
    {
        Horizontal = 0,
        Vertical = 1,
    }

    /// <summary>
    /// Densities rise with the value, from Low 0 to VeryHigh 3.
    /// </summary>
    [ProtoContract]
    public enum LiveAirplaneDensity
    {
        [ProtoEnum]
        Low = 0,
        [ProtoEnum]
        Medium = 1,
        [ProtoEnum]
        High = 2,
        [ProtoEnum]
        VeryHigh = 3,
    }

    public enum MFDPage
    {
        FlightPlan = 0,
        WayPointInfo = 1,
    }

    public enum MapTileType
    {
        Elevation = 0,
        Collision = 1,
    }

    /// <summary>
    /// Numbered apart from MessageBoxResult: OK is 1 as a button set but 0 as a result, so values
    /// do not carry from one enum to the other.
    /// </summary>
    public enum MessageBoxButton
    {
        OKCancel = 0,
        OK = 1,
        YesNo = 2,
    }

    public enum MessageBoxResult
    {
        OK = 0,
        Cancel = 1,
        Yes = 2,
        No = 3,
    }

    public enum MessageClass
    {
        Navigation = 0,
        Other = 1,
    }

    /// <summary>
    /// Bit flags, so one message can be of several types: ATCSelf | ATCController is 24, and a
    /// filter can test for a type with HasFlag or a bitwise and.
    /// </summary>
    [Flags]
    public enum MessageType
    {
        ATCOthers = 1,
        Information = 2,
        Warning = 4,
        ATCSelf = 8,
        ATCController = 16,
        Error = 32,
    }

    /// <summary>
    /// Unknown is 0, so an unset mission type reads as Unknown.
    /// </summary>
    public enum MissionType
    {
        Unknown = 0,
        FlightLesson = 1,
        Mission = 2,
    }

    public enum MouseDeviceButton
    {
        Left = 0,
        Middle = 1,
        Right = 2,
    }

    /// <summary>
    /// Off is 0, so the default value is Off.
    /// </summary>
    [ProtoContract]
    public enum MultisamplingQuality
    {
        [ProtoEnum]
        Off = 0,
        [ProtoEnum]
        On = 1,
    }

    public enum NaturalType
    {
        Coastline = 0,
        Water = 1,
        Wood = 2,
        Wetland = 3,
        Land = 4,
        Scrub = 5,
        Marsh = 6,
        Beach = 7,
        Cliff = 8,
        Heath = 9,
        Glacier = 10,
        Fell = 11,
        Scree = 12,
        Mud = 13,
    }

    public enum ObjectType
    {
        Unknown = 0,
        Relation = 1,
        Way = 2,
    }

    public enum PageMode
    {
        FullMap = 0,
        MapAndFPL = 1,
        FlightPlan = 2,
    }

    /// <summary>
    /// Each member has an explicit number that protobuf-net writes, so a new member needs a new
    /// number, not a reused one.
    /// </summary>
    [ProtoContract]
    public enum PlayMode
    {
        [ProtoEnum]
        SinglePlayer = 0,
        [ProtoEnum]
        Multiplayer = 1,
        [ProtoEnum]
        ATC = 2,
        [ProtoEnum]
        IPADAPP = 3,
        [ProtoEnum]
        Spectator = 4,
    }

    /// <summary>
    /// Disabled is 2, not 0, so a default PlayState value is Record.
    /// </summary>
    public enum PlayState
    {
        Record = 0,
        Replay = 1,
        Disabled = 2,
        IGC = 3,
    }

    public enum PopoutAlignment
    {
        Left = 0,
        Right = 1,
    }

    public enum ProfileType
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Reach = 3,
    }
}
