using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// Where a networked aircraft is in its flight, as its strip shows it.
    /// </summary>
    public enum NetworkedAircraftFlightState
    {
        Inbound,
        Departed,
        Landed,
    }

    /// <summary>
    /// The look a networked aircraft's model is given.
    /// </summary>
    public enum AirplaneModelState
    {
        Normal,
        PowerUp,
        PowerDown,
        InTrouble,
    }

    public enum TCASState
    {
        Off,
        Operational,
    }

    /// <summary>
    /// One change of an aircraft's state (lights, gear, flaps, spoilers, reverse) as the world
    /// relays it: Type is the property's number, Value its new value.
    /// </summary>
    public class AircraftStateInfo
    {
        public Guid EntityID { get; set; }
        public int Type { get; set; }
        public object Value { get; set; }
        public string AirportID { get; set; }
    }

    /// <summary>
    /// An entity of the live world: one connected program, its user, call sign and aircraft.
    /// </summary>
    public partial class WorldEntity
    {
        public Guid ID { get; set; }
        public string UserID { get; set; }
        public string DisplayName { get; set; }
        public string CallSign { get; set; }
        public Guid AircraftID { get; set; }
        public string AircraftName { get; set; }
        /// <summary>The airport the flight plan ends at.</summary>
        public string Destination { get; set; }
        public ATCEntityType? Role { get; set; }
        public Guid? FrequencyID { get; set; }
        /// <summary>A controller's facility, and the airport it controls, with its place.</summary>
        public FacilityType? Facility { get; set; }
        public string Airport { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }

    /// <summary>
    /// An ATC facility of the session: its airport, kind and frequency.
    /// </summary>
    public class ATCEntity
    {
        public ATCEntityType Type { get; set; }
        public string Name { get; set; }
        public string SubName { get; set; }
        public ATCFlightStrip ATCFlightStrip { get; set; }
    }

    /// <summary>
    /// The strip of a flight a controller keeps, shared by the controllers of the session.
    /// </summary>
    public class ATCFlightStrip
    {
        public event EventHandler Updated;
        public ATCEntityType Entity { get; set; }
        public string SubName { get; set; }
        public NetworkedAircraftFlightState State { get; set; }
        public bool Alarm { get; private set; }

        public void SetAlarm(bool value)
        {
            Alarm = value;
        }

        /// <summary>
        /// Tells the strip's listeners it changed.
        /// </summary>
        public void SendData()
        {
            if (Updated != null)
                Updated(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A radio frequency of a facility: its name (e.g. "KSFO Tower") and value in MHz.
    /// </summary>
    public class Frequency
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        public ATCEntityType Type { get; set; }
        public string Airport { get; set; }
    }

    /// <summary>
    /// How the connection to the world goes: the last round trip and the reports sent and received.
    /// </summary>
    public class NetworkStatusInfo
    {
        public double Ping { get; set; }
        public int Sent { get; set; }
        public int Received { get; set; }
    }

    /// <summary>
    /// The weather the session reports at a station.
    /// </summary>
    public class WeatherReport
    {
        public string ICAO { get; set; }
        public string Metar { get; set; }
    }

    /// <summary>
    /// A pilot's rating of the controller who served him.
    /// </summary>
    public class ControllerRatingRequest
    {
        public string ControllerID { get; set; }
        public int Rating { get; set; }
    }

    /// <summary>
    /// One choice of a message, with the choices that follow it.
    /// </summary>
    public class MessageOption
    {
        public string Text { get; set; }
        public List<MessageOption> Options { get; set; }
    }

    /// <summary>
    /// The messages sent and received on the frequencies, newest last.
    /// </summary>
    public class ATCMessageManager
    {
        public readonly List<MessageBase> Log = new List<MessageBase>();
    }

    public class PositionReportListEventArgs : EventArgs
    {
        public PositionReport[] Reports { get; set; }
    }

    public class AircraftStateUpdateListEventArgs : EventArgs
    {
        public AircraftStateInfo[] States { get; set; }
    }

    public class ActiveATCListEventArgs : EventArgs
    {
        public Frequency[] Facilities { get; set; }
    }

    public class CallSignUpdateEventArgs : EventArgs
    {
        public string CallSign { get; set; }
    }

    public class DisciplinaryActionNotificationEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class PongReceivedEventArgs : EventArgs
    {
        public double Milliseconds { get; set; }
    }

    public class WeatherUpdateReceivedEventArgs : EventArgs
    {
        public WeatherReport[] Reports { get; set; }
    }
}

namespace Alvatec.InfiniteRunway.ATC.Logging
{
    public class LogEntryEventArgs : EventArgs
    {
        public string Entry { get; set; }
    }
}

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// What the renderer draws of a networked aircraft: its place, speed, attitude and model.
    /// </summary>
    public class AirplaneEntity
    {
        public Microsoft.Xna.Framework.Vector3 LocalPosition { get; set; }
        public Microsoft.Xna.Framework.Vector3 Velocity { get; set; }
        public Microsoft.Xna.Framework.Quaternion LocalRotation { get; set; }
        public object Model { get; set; }
    }
}

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A frequency of an airport on the map.
    /// </summary>
    public class ATCFrequencyInfo
    {
        public ATC.Frequency Frequency { get; set; }
    }
}
