/*
 * Holds the controller's view of one aircraft: display fields copied from its data model, received
 * messages, a reminder alarm and connection state. It is subscribed to the aircraft's
 * ATCFlightStrip.Updated event; each update copies the entity type, name, sub name and flight
 * state from the strip and raises FlightStateChanged. The Aircraft setter and Reconnect move that
 * subscription to the current strip. SelectedAircraft and GroundViewMode are static, shared by all
 * strips.
 */
namespace Alvatec.InfiniteRunway
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using InfiniteRunway;
    using InfiniteRunway.ATC;
    using Microsoft.Xna.Framework;

    public class FlightProgressStrip
    {
        private List<MessageBase> messages = new List<MessageBase>();
        private string aircraftType;
        private string nextWPT;
        private int assignedAltitude;
        private string additionalInfo;
        /// <summary>
        /// Pinned to Landed by the first cleared-to-land signal; nothing else in the class sets it.
        /// </summary>
        private NetworkedAircraftFlightState previousState;
        private ATCFlightStrip atcFlightStrip;
        /// <summary>
        /// Set when another user's strip updates, or when this strip sends an alarm change.
        /// </summary>
        private bool hasPendingChanges;
        /// <summary>
        /// Tracks whether Update has already acted on ReminderAlarm, so the sound plays once each
        /// time the alarm turns on.
        /// </summary>
        private bool reminderAlarmActive;
        private NetworkedAircraft aircraft;
        private ATCEntity entity;
        private int pendingMessagesCount;
        private Color color = Color.White;
        private bool isLanded;
        private bool isReadOnly;
        private bool isSelected;
        public static FlightProgressStrip SelectedAircraft;
        public static bool GroundViewMode;
        public bool HasFlightStripControl { set; private get; }
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no subscriber.
        /// </summary>
        public event EventHandler FlightStateChanged = delegate { };
        public bool ReminderAlarm { set; private get; }

        public List<MessageBase> Messages
        {
            set { this.messages = value; }
        }

        public NetworkedAircraft Aircraft
        {
            // Copies the displayed fields from the aircraft's data model and moves the
            // subscription to its flight strip's Updated event from the strip before.
            set
            {
                this.aircraftType = value.AircraftDataModel.Name;
                this.nextWPT = value.AircraftDataModel.CurrentNextWaypoint;
                this.assignedAltitude = value.AircraftDataModel.AssignedAltitude;
                this.aircraft = value;
                if (this.atcFlightStrip != null)
                    this.atcFlightStrip.Updated -= this.atcFlightStrip_Updated;
                // The aircraft's part model must have an ATCFlightStrip, since the handler is
                // attached to it at once.
                this.atcFlightStrip = value.Aircraft.ATCFlightStrip;
                this.atcFlightStrip.Updated += this.atcFlightStrip_Updated;
            }
        }

        public string CallSign { get; private set; }
        public string Name { get; internal set; }

        public string AircraftType
        {
            // Unset fields read as placeholders rather than null.
            get { return this.aircraftType ?? "N/A"; }
        }

        public string NextWPT
        {
            get { return this.nextWPT ?? "N/A"; }
        }

        public int AssignedAltitude
        {
            set { this.assignedAltitude = value; }
        }

        public string AdditionalInfo
        {
            get { return this.additionalInfo ?? "No Additional Info"; }
        }

        internal void AddMessage(MessageBase messageBase)
        {
            this.messages.Add(messageBase);
        }

        /// <summary>
        /// Reacts to ReminderAlarm edges: turning on sets two pending messages and plays the
        /// reminder when UI effects have volume; turning off goes through HasReminderAlarm, which
        /// also sends the alarm state.
        /// </summary>
        public void Update()
        {
            if (this.ReminderAlarm && !this.reminderAlarmActive)
            {
                this.reminderAlarmActive = true;
                this.PendingMessagesCount = 2;

                if (Core.Utils.Settings.UIEffectsVolume > 0 && SimpleAudioSource.Instance != null)
                    SimpleAudioSource.Instance.PlayEffect("reminder");
            }
            else if (!this.ReminderAlarm && this.reminderAlarmActive)
                this.HasReminderAlarm = false;
        }

        public string XP { get; private set; }

        public ATCEntity Entity
        {
            internal get { return this.entity; }
            set
            {
                this.entity = value;
                if (value.ATCFlightStrip != null)
                    this.ATCFlightStrip = value.ATCFlightStrip;
            }
        }

        public int PendingMessagesCount
        {
            set { this.pendingMessagesCount = value; }
        }

        public Color Color
        {
            set { this.color = value; }
        }

        public Stopwatch DisconnectionTimer { private get; set; }

        /// <summary>
        /// A new timer starts at each disconnection; LoadAirplaneData later finds the strip
        /// disconnected and marks it connected again.
        /// </summary>
        internal void MarkAsDisconnected()
        {
            this.DisconnectionTimer = new Stopwatch();
            this.DisconnectionTimer.Start();
            this.IsConnected = false;
        }

        public bool IsConnected { internal get; set; }

        internal void Reconnect(NetworkedAircraft aircraft, ATCEntity entity)
        {
            if (this.atcFlightStrip != null)
                this.atcFlightStrip.Updated -= this.atcFlightStrip_Updated;
            this.IsConnected = true;
            // A missing entity is replaced by a new one. The Entity setter may copy that entity's
            // strip, but the aircraft's strip assigned below takes its place.
            if (entity == null)
                entity = new ATCEntity();
            this.Entity = entity;
            this.aircraftType = aircraft.AircraftDataModel.Name;
            this.nextWPT = aircraft.AircraftDataModel.CurrentNextWaypoint;
            this.assignedAltitude = aircraft.AircraftDataModel.AssignedAltitude;
            this.aircraft = aircraft;
            this.atcFlightStrip = aircraft.Aircraft.ATCFlightStrip;
            // The handler, taken off the strip before at the start, is attached to this one.
            this.atcFlightStrip.Updated += this.atcFlightStrip_Updated;
        }

        public bool IsClearedToLand
        {
            // The first true value after any state other than Landed takes away strip control;
            // previousState is then pinned to Landed, so later sets do nothing until it changes
            // elsewhere. A false value changes nothing.
            set
            {
                if (this.previousState != NetworkedAircraftFlightState.Landed && value)
                {
                    this.HasFlightStripControl = false;
                    this.previousState = NetworkedAircraftFlightState.Landed;
                }
            }
        }

        public ATCFlightStrip ATCFlightStrip
        {
            set { this.atcFlightStrip = value; }
        }

        private void atcFlightStrip_Updated(object sender, EventArgs e)
        {
            // Only strips of other users' aircraft are marked as having pending changes.
            if (this.aircraft.Aircraft.IFCUserCredential.UserID != Cloud.Session.UserID)
                this.hasPendingChanges = true;
            this.UpdateStateFromATCFlightStrip();
        }

        private void UpdateStateFromATCFlightStrip()
        {
            if (this.entity != null)
            {
                // Each known entity type sets a fixed name, FNO showing as "UNICOM"; any other
                // type leaves type and name as they were, but the sub name is always copied.
                switch (this.atcFlightStrip.Entity)
                {
                    case ATCEntityType.FNO:
                        this.entity.Type = ATCEntityType.FNO;
                        this.entity.Name = "UNICOM";
                        break;
                    case ATCEntityType.APP:
                        this.entity.Type = ATCEntityType.APP;
                        this.entity.Name = "APP";
                        break;
                    case ATCEntityType.TWR:
                        this.entity.Type = ATCEntityType.TWR;
                        this.entity.Name = "TWR";
                        break;
                    case ATCEntityType.GND:
                        this.entity.Type = ATCEntityType.GND;
                        this.entity.Name = "GND";
                        break;
                    case ATCEntityType.CTR:
                        this.entity.Type = ATCEntityType.CTR;
                        this.entity.Name = "CTR";
                        break;
                }

                this.entity.SubName = this.atcFlightStrip.SubName;
            }

            // Flight state flows from the shared strip into the aircraft's part model.
            this.aircraft.Aircraft.FlightState = this.atcFlightStrip.State;
            this.isLanded = this.atcFlightStrip.State == NetworkedAircraftFlightState.Landed;

            if (this.FlightStateChanged != null)
                this.FlightStateChanged(this, EventArgs.Empty);
        }

        public bool HasReminderAlarm
        {
            // Setting both flags together keeps Update from seeing an edge. The alarm is sent only
            // when a strip exists and this strip is not read-only.
            set
            {
                this.reminderAlarmActive = value;
                this.ReminderAlarm = value;

                if (this.atcFlightStrip != null && !this.isReadOnly)
                {
                    this.atcFlightStrip.SetAlarm(value);
                    this.atcFlightStrip.SendData();
                    this.hasPendingChanges = true;
                }
            }
        }
    }
}
