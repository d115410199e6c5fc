/*
 * Runs the client side of a multiplayer ATC session over a NetworkedATCWorld. Connect builds the
 * world, hooks its events and connects with the user's entity. Update, called each frame, pumps
 * the world. While the world is connected and no connection is pending, Update sends the flight
 * plan, position reports, queued light and part changes and weather requests. Incoming position
 * reports create NetworkedAircraft through a loader queue, and incoming state updates and entity
 * info are applied to them. An aircraft not reported for the removal time is dropped. Weather
 * reports are kept by station, and the nearest one becomes the atmosphere's target.
 */
using Alvatec.InfiniteRunway.Cloud;
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.ATC;
using ProtoBuf;
using System.Net.Http;
using System.Net.Http.Headers;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.ATC.Logging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
    public class ATCManager
    {
        /// <summary>
        /// A protobuf contract for the user's name and callsign, as fields 1 and 2.
        /// </summary>
        [ProtoContract]
        public class ATCSettings
        {
            private string username = null;
            private string callsign;

            [ProtoMember(1)]
            public string Username
            {
                get { return username; }
                set { username = value; }
            }

            [ProtoMember(2)]
            public string Callsign
            {
                get { return callsign; }
                set { callsign = value; }
            }
        }

        private const string ATCSettingsFilename = "ATCSettings.pbf";
        
        /// <summary>
        /// MessageReceived fires after the message is added to the message manager's log;
        /// MessageSent relays the world's MessageSent with this manager as sender, and
        /// MessageShortcutManager listens to it.
        /// </summary>
        public event EventHandler<ATCMessageReceivedEventArgs> MessageReceived;
        public event EventHandler<ATCMessageReceivedEventArgs> MessageSent;

        public MessageShortcutManager MessageShortcutManager
        {
            get { return shortcutMessageManager; }
        }

        public bool FrequencyBusy
        {
            get { return frequencyBusy; }
        }

        /// <summary>
        /// Ping and Received change on each pong; Sent counts each position report sent.
        /// </summary>
        public NetworkStatusInfo NetworkStatus
        {
            get { return networkStatus; }
        }

        /// <summary>
        /// AircraftAdded fires in Update when the loader queue hands over an aircraft;
        /// AircraftRemoved fires after the aircraft has been taken out of the list and disposed.
        /// </summary>
        public event EventHandler ReconnectionStarted;
        public event EventHandler AircraftRemoved;
        public event EventHandler AircraftAdded;

        public static int Max3DModels
        {
            set 
            {

            }
        }

        public static float Max3DModelRange
        {
            set 
            {

            }
        }

        static int max3DModels = 100;

        int reconnectionTries = 0;
        bool connectionRecovery = false;

        /// <summary>
        /// Seconds until the flight plan may be sent. Update counts it down even while
        /// disconnected. FileFlightPlan sets it to 0, so the plan goes with the next connected
        /// update. A plan change sets it to 2, so changes made within 2 s of each other keep
        /// pushing the send back and go out as one update.
        /// </summary>
        private float flightPlanUpdateTime = 2f;

        /// <summary>
        /// True once the plan has been sent; FileFlightPlan and a plan change clear it again.
        /// </summary>
        private bool flightPlanUpdated = false;

        /// <summary>
        /// Keyed by the property ID, so only the latest value queued for each property goes out;
        /// SendStateUpdates empties it after each send.
        /// </summary>
        protected Dictionary<int, AircraftStateInfo> stateUpdatesCache;

        List<ATCAirspace> airspaces;
        protected Dictionary<AirportDefinition, List<ATCAirspace>> airspacesByAirport;

        /// <summary>
        /// All four start false, so while every light stays off no light update is queued.
        /// </summary>
        bool lastStrobeState, lastNavLightsState, lastLandingLightState, lastBeaconState;

        /// <summary>
        /// Seconds summed from Update's argument; it is the clock for each aircraft's
        /// LastReportTime.
        /// </summary>
        private float totalTime;

        private float pingUpdateTime;
        private Random random;

        public float[] DistanceArray;

        public int[] SortedAirplaneIndices;

        private float nearestAirportListRefreshTime;

        private List<ATCAirspace> currentAirspaces;

        private List<ATCAirspace> nearbyAirspaces;

        WeatherReport lastAppliedWeatherReport = null;

        /// <summary>
        /// Keyed by station ICAO, so a newer report of a station replaces the older one.
        /// </summary>
        Dictionary<string, WeatherReport> weatherReports = new Dictionary<string, WeatherReport>();
        /// <summary>
        /// Both countdowns start at 0, so the first connected update both requests weather and
        /// applies it.
        /// </summary>
        private float weatherUpdateTime;
        private float weatherDownloadUpdateTime;

        private float DownloadUpdateTime = 25f;
        private float CurrentWeatherUpdateTime = 5f;

        /// <summary>
        /// In nautical miles; stations farther than this from the aircraft are not requested.
        /// </summary>
        private float weatherDownloadRange = 500;

        /// <summary>
        /// Environment.TickCount64 milliseconds of the last report sent; 0 until the first one.
        /// </summary>
        private long lastPositionReport = 0;

        private Version version2;

        /// <summary>
        /// When set, the next update sends a report whatever the interval; it is set when the
        /// connection is established.
        /// </summary>
        private bool positionUpdatePending;

        /// <summary>
        /// New aircraft wait here until its Update hands them over, and only then do they join
        /// airplanes.
        /// </summary>
        private AirplaneLoaderQueue airplaneLoaderQueue;

        private MessageShortcutManager shortcutMessageManager;
        private bool frequencyBusy;

        private NetworkStatusInfo networkStatus;
        /// <summary>
        /// Seconds without a report after which Update removes an aircraft.
        /// </summary>
        private static float AircraftRemovalTime = 10f;

        private void CreateAirspace(AirportDefinition airport)
        {
            AddAirspace(airport, 0, 0, 0);
        }

        private void AddAirspace(AirportDefinition airport, float floor, float ceiling, float radius)
        {

        }

        /// <summary>
        /// The manager of the live flight of the moment.
        /// </summary>
        public static ATCManager Instance { get; set; }

        /// <summary>
        /// The strips of the other pilots connected, as the controller follows them.
        /// </summary>
        public readonly List<FlightProgressStrip> ConnectedHuman = new List<FlightProgressStrip>();

        /// <summary>
        /// The entities of the world by their ID, as their information came.
        /// </summary>
        readonly Dictionary<Guid, WorldEntity> entities = new Dictionary<Guid, WorldEntity>();

        /// <summary>
        /// The ATC facilities open in the session, with their frequencies.
        /// </summary>
        public Frequency[] ActiveFacilities { get; private set; } = new Frequency[0];

        /// <summary>
        /// Whether a tower controls the airport in the live world of the moment.
        /// </summary>
        public static bool HasTower(Place airport)
        {
            // False when there is no manager. Otherwise it looks for a TWR facility whose Airport
            // string equals the place's ICAO exactly, so a difference in case fails the match.
            return Instance != null && Instance.ActiveFacilities.Any(f => f.Type == ATCEntityType.TWR && f.Airport == airport.ICAO);
        }

        /// <summary>
        /// No world exists until Connect; until then Update returns at once and Disconnect does
        /// nothing. The shortcut manager subscribes to MessageSent in its own constructor.
        /// </summary>
        public ATCManager()
        {
            airplanes = new List<NetworkedAircraft>();
            stateUpdatesCache = new Dictionary<int, AircraftStateInfo>();
            messageManager = new ATCMessageManager();
            networkStatus = new NetworkStatusInfo();
            airplaneLoaderQueue = new AirplaneLoaderQueue();
            random = new Random();
            shortcutMessageManager = new MessageShortcutManager(this);
        }

        public void Destroy()
        {
            // Disconnect unhooks the world's events and removes the traffic; the shortcut manager
            // then unsubscribes from MessageSent.
            Disconnect();
            shortcutMessageManager.Destroy();
        }

        /// <summary>
        /// Files the flight plan with the world: it goes with the next exchange.
        /// </summary>
        public void FileFlightPlan(bool silent)
        {
            // With the timer at 0, the plan goes out on the next update that finds the world
            // connected and no connection pending.
            flightPlanUpdated = false;
            flightPlanUpdateTime = 0;
        }

        /// <summary>
        /// Sends a message on its frequency, from this user.
        /// </summary>
        public void SendMessage(MessageBase message)
        {
            // The message is stamped with the callsign and user ID of the entity of the moment,
            // which Connect sets and the established connection replaces with the world's own
            // entity.
            message.CallSign = entity.CallSign;
            message.UserID = entity.UserID;
            world.SendMessage(message);
        }

        /// <summary>
        /// Listens on the frequencies given (COM1 and COM2), and no others.
        /// </summary>
        public void Tune(params Guid[] frequencies)
        {
            // Replaces the whole set, so any frequency not passed stops being heard;
            // ConnectInternal's set holds only Guid.Empty, the unicom.
            world.Frequencies = new HashSet<Guid>(frequencies);
        }

        public static void UpdateAirplaneCount()
        {
           
        }

        private void Log_SendLogRequested(object sender, EventArgs e)
        {
        }

        private void Log_LogEntryAdded(object sender, LogEntryEventArgs e)
        {
            
        }

        double currentHighPriorityPing, currentLowPriorityPing;

        public double CurrentHighPriorityPing
        {
            set 
            {

            }
        }

        public double CurrentLowPriorityPing
        {
            set 
            {

            }
        }

        ATCEntityType role;

        public ATCEntityType Role
        {
            set
            {

            }
        }

        NetworkedATCWorld world;

        public NetworkedATCWorld World
        {
            get { return world; }
        }

        WorldEntity entity;

        public WorldEntity Entity
        {
            get { return entity; }
        }

        ATCMessageManager messageManager;

        public ATCMessageManager MessageManager
        {
            get { return messageManager; }
        }
        /// <summary>
        /// Only Update adds to this list, from the loader queue; RemoveAircraft is the only place
        /// that takes aircraft out.
        /// </summary>
        List<NetworkedAircraft> airplanes;

        public List<NetworkedAircraft> Airplanes
        {
            get { return airplanes; }
        }

        /// <summary>
        /// Where the other aircraft of the session are that fly within a radius (nautical miles)
        /// of a point (latitude and longitude in degrees, as X and Y).
        /// </summary>
        public IEnumerable<Coordinate> TrafficNear(Vector3 position, float radius)
        {
            // Works on a copy of the list, and ToList at the end makes the result a snapshot. The
            // radius is turned into metres at 1852 per mile, so 10 miles allows up to 18,520 m of
            // east and north offset combined.
            return airplanes.ToList().Select(a => a.Location).Where(location =>
            {
                AirportManager.Offset(position.X, position.Y, location, out double east, out double north);
                return Math.Sqrt(east * east + north * north) <= radius * 1852;
            }).ToList();
        }

        
        public List<ATCAirspace> Airspaces
        {
            set
            {

            }
        }

        List<AirportDefinition> nearestAirports;

        public List<AirportDefinition> NearestAirports
        {
            set 
            {

            }
        }

        ATCSettings settings;

        public ATCSettings Settings
        {
            set 
            {

            }
        }

        public void SaveSettings()
        {

        }

        private void LoadSettings()
        {

        }


        /// <summary>
        /// True from Connect until the connection is established or fails; Update sends nothing
        /// while it is set.
        /// </summary>
        bool connectionPending;

        internal void Disconnect()
        {
            // Nothing happens before the first Connect.
            if (world == null)
                return;
            // The handlers are unhooked before world.Disconnect, so no event the world raises
            // while disconnecting reaches this manager.
            DisconnectWorldEvents();
            world.Disconnect();
            // The world's aircraft are dropped, and each removal raises AircraftRemoved.
            RemoveAllAircraft();
        }

        internal void Reconnect()
        {

        }

        /**
         * 
         * INIT
         * 
         * */

        public void Connect()
        {
            // The callsign comes from the cloud user. The aircraft ID and name come from the
            // current situation's aircraft, or are Guid.Empty and null when there is no core or
            // situation.
            var user = InfiniteFlightCloudService.UserInfo;
            var core = Core.InfiniteRunwayCore.Instance;
            var aircraft = core != null && core.CurrentSituation != null ? DynamicList.Aircraft[core.CurrentSituation.AircraftId] : null;
            Connect(new WorldEntity
            {
                CallSign = user != null ? user.CallSign : null,
                AircraftID = aircraft != null ? aircraft.ID : Guid.Empty,
                AircraftName = aircraft != null ? aircraft.Name : null,
            });
        }

        public async void Connect(WorldEntity entity)
        {
            // The entity and the pending flag are set, and the world is built with its events
            // hooked, before world.Connect. This order means the handlers are already in place for
            // any event the connect raises.
            this.entity = entity;
            connectionPending = true;
            ConnectInternal();
            world.Connect(entity);
            await System.Threading.Tasks.Task.Yield();
        }

        private void ConnectInternal()
        {
            // A new world is made for each connection, named by the multiplayer session ID.
            world = new NetworkedATCWorld(Session.MultiplayerSessionID.ToString());
            // The radio starts on unicom.
            world.Frequencies.Add(Guid.Empty);
            world.ConnectionEstablished += World_ConnectionEstablished;
            world.ConnectionFailed += World_ConnectionFailed;
            world.Disconnected += World_Disconnected;
            world.PositionReportListReceived += World_PositionReportListReceived;
            world.AircraftStateUpdateListReceived += World_AircraftStateUpdateListReceived;
            world.EntityInfoUpdateListReceived += World_EntityInfoUpdateListReceived;
            world.DisconnectedEntitiesListReceived += World_DisconnectedEntitiesListReceived;
            world.ActiveATCListReceived += World_ActiveATCListReceived;
            world.MessageReceived += World_MessageReceived;
            world.MessageSent += World_MessageSent;
            world.PongReceived += World_PongReceived;
            world.WeatherUpdateReceived += World_WeatherUpdateReceived;
            // The flight plan is hooked only when a core exists; DisconnectWorldEvents unhooks it
            // under the same check.
            if (Core.InfiniteRunwayCore.Instance != null)
                Core.InfiniteRunwayCore.Instance.FlightPlan.FlightPlanChanged += FlightPlan_FlightPlanChanged;
        }



        private void World_ActiveATCListReceived(object sender, ActiveATCListEventArgs e)
        {
            // The list is replaced whole. HasTower, GetATCFacilitiesNear, CurrentFrequencyInfo and
            // TryTuneToHighestFrequency all read it.
            ActiveFacilities = e.Facilities;
        }

        private void World_CallSignUpdateReceived(object sender, CallSignUpdateEventArgs e)
        {

        }

        private void World_DisciplinaryActionNotificationReceived(object sender, DisciplinaryActionNotificationEventArgs e)
        {

        }

        internal async void EndFlight()
        {

        }

        private void World_PongReceived(object sender, PongReceivedEventArgs e)
        {
            // Both pings and the status take the pong's round trip in milliseconds, and Received
            // counts the pongs.
            currentHighPriorityPing = currentLowPriorityPing = e.Milliseconds;
            networkStatus.Ping = e.Milliseconds;
            networkStatus.Received++;
        }

        private void SetStartPosition()
        {
            
        }

        private static void MoveToParking()
        {

        }

        private void World_ConnectionFailed(object sender, EventArgs e)
        {
            // With the pending flag cleared, Update goes back to checking only world.IsConnected.
            connectionPending = false;
            HandleDisconnection();
        }

        private void HandleReconnection()
        {

        }

        private void HandleDisconnection()
        {
            // Traffic is removed, but the entities dictionary keeps the info it already had.
            RemoveAllAircraft();
            connectionRecovery = false;
        }

        private void DisconnectWorldEvents()
        {
            // Each line undoes one subscription of ConnectInternal; a handler added there without
            // a matching removal here would stay on the old world.
            world.ConnectionEstablished -= World_ConnectionEstablished;
            world.ConnectionFailed -= World_ConnectionFailed;
            world.Disconnected -= World_Disconnected;
            world.PositionReportListReceived -= World_PositionReportListReceived;
            world.AircraftStateUpdateListReceived -= World_AircraftStateUpdateListReceived;
            world.EntityInfoUpdateListReceived -= World_EntityInfoUpdateListReceived;
            world.DisconnectedEntitiesListReceived -= World_DisconnectedEntitiesListReceived;
            world.ActiveATCListReceived -= World_ActiveATCListReceived;
            world.MessageReceived -= World_MessageReceived;
            world.MessageSent -= World_MessageSent;
            world.PongReceived -= World_PongReceived;
            world.WeatherUpdateReceived -= World_WeatherUpdateReceived;
            if (Core.InfiniteRunwayCore.Instance != null)
                Core.InfiniteRunwayCore.Instance.FlightPlan.FlightPlanChanged -= FlightPlan_FlightPlanChanged;
        }

        public void UpdateCallsign(string callsign)
        {

        }

        private void World_Disconnected(object sender, DisconnectionEventArgs e)
        {
            HandleDisconnection();
        }

        private void UpdateDisabledStates()
        {
        }

        private void RemoveAllAircraft()
        {
            // Iterates a copy, because RemoveAircraft changes airplanes.
            foreach (NetworkedAircraft aircraft in airplanes.ToArray())
                RemoveAircraft(aircraft);
        }

        private void UpdateLightStates(float dt)
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.Aircraft == null)
                return;
            var state = core.Aircraft.State;
            // Nothing is queued unless at least one light changed since the last call.
            if (state.StrobeLights == lastStrobeState && state.NavLights == lastNavLightsState && state.LandingLights == lastLandingLightState && state.BeaconLights == lastBeaconState)
                return;
            lastStrobeState = state.StrobeLights;
            lastNavLightsState = state.NavLights;
            lastLandingLightState = state.LandingLights;
            lastBeaconState = state.BeaconLights;
            // The lights go as one byte: strobe, navigation, landing and beacon lights.
            int lights = (lastStrobeState ? 1 : 0) | (lastNavLightsState ? 2 : 0) | (lastLandingLightState ? 4 : 0) | (lastBeaconState ? 8 : 0);
            // The lights go as one number, e.g. strobe and beacon on give 1 | 8 = 9, queued as
            // "9".
            QueueStateUpdate((int)AircraftStateType.Lights, lights.ToString(), false);
        }

        private void World_ConnectionEstablished(object sender, EventArgs e)
        {
            // The pending flag is cleared so Update starts sending. The entity becomes the world's
            // own, and a position report is forced on the next update.
            connectionPending = false;
            entity = world.Entity;
            positionUpdatePending = true;
        }

        


        /// <summary>
        /// The gear, flaps, spoilers and reverse of the user's aircraft as last sent.
        /// </summary>
        int[] lastAircraftStates;

        /// <summary>
        /// Tells the handlers of the changes of the aircraft's gear, flaps, spoilers and reverse.
        /// </summary>
        private void UpdateAircraftStates()
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.Aircraft == null)
                return;
            var aircraft = core.Aircraft;
            // The four states are in the same order as the four handlers below; each handler reads
            // its value again from the aircraft and queues it.
            var states = new[] { (int)aircraft.State.GearState, aircraft.FlapsIndex, (int)aircraft.State.SpoilersCommandState, aircraft.State.ReverseThrustState ? 1 : 0 };
            var handlers = new EventHandler[] { Aircraft_GearStateChanged, Aircraft_FlapsIndexChanged, Aircraft_SpoilersStateChanged, Aircraft_ReverseStateChanged };
            // On the first call lastAircraftStates is null, so all four handlers fire and the full
            // set is queued. After that only the states that changed fire, e.g. flaps going from
            // index 1 to 2 fires only the flaps handler.
            for (int i = 0; i < states.Length; i++)
                if (lastAircraftStates == null || lastAircraftStates[i] != states[i])
                    handlers[i](aircraft, EventArgs.Empty);
            // The new array replaces the old, so the next call compares against the values just
            // seen.
            lastAircraftStates = states;
        }

        private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
        {
            flightPlanUpdated = false;
            // A 2 s wait before the changed plan is sent; see flightPlanUpdateTime.
            flightPlanUpdateTime = 2f;
        }

        private void Aircraft_SpoilersStateChanged(object sender, EventArgs e)
        {
            // Each part's handler queues its value as text under its AircraftStateType; reverse
            // goes as "1" or "0".
            QueueStateUpdate((int)AircraftStateType.Spoilers, ((int)((Core.UserAircraft)sender).State.SpoilersCommandState).ToString(), false);
        }


        private void Aircraft_ReverseStateChanged(object sender, EventArgs e)
        {
            QueueStateUpdate((int)AircraftStateType.Reverse, ((Core.UserAircraft)sender).State.ReverseThrustState ? "1" : "0", false);
        }

        private void Aircraft_GearStateChanged(object sender, EventArgs e)
        {
            QueueStateUpdate((int)AircraftStateType.Gear, ((int)((Core.UserAircraft)sender).State.GearState).ToString(), false);
        }

        private void Aircraft_FlapsIndexChanged(object sender, EventArgs e)
        {
            QueueStateUpdate((int)AircraftStateType.Flaps, ((Core.UserAircraft)sender).FlapsIndex.ToString(), false);
        }



        /*--
            UPDATES
        ---*/

        private void World_AircraftStateUpdateListReceived(object sender, AircraftStateUpdateListEventArgs e)
        {
            ApplyStateChange(e);
        }

        private void ApplyStateChange(AircraftStateUpdateListEventArgs e)
        {
            // States for an aircraft not yet in airplanes are skipped, including one still in the
            // loader queue.
            foreach (AircraftStateInfo state in e.States)
            {
                NetworkedAircraft aircraft = airplanes.Find(a => a.Id == state.EntityID);
                if (aircraft == null)
                    continue;
                // The values come as text: lights as a byte, parts as a flag, an airport
                // configuration as its name, the others as numbers.
                string value = Convert.ToString(state.Value, System.Globalization.CultureInfo.InvariantCulture);
                // The value is turned back from text by the state's Type: 1 to a byte, 2 to a bool
                // (bool.Parse takes only "true" or "false", in any case), 3 left as text, and any
                // other to a float in the invariant culture. For example, type 1 with "9" gives
                // the byte 9, and type 7 with "2.5" gives 2.5f. A value that fails to parse
                // throws, and the states after it are not applied.
                state.Value = state.Type == 1 ? (object)byte.Parse(value) : state.Type == 2 ? bool.Parse(value) : state.Type == 3 ? (object)value : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                // The state object of the event is changed in place before it is passed on.
                aircraft.ApplyStateChange(new[] { state });
            }
        }

        private void World_EntityInfoUpdateListReceived(object sender, EntityInfoUpdateListEventArgs e)
        {
            // Later info for an ID overwrites the earlier entry. Position reports need an entry
            // here before they create an aircraft.
            foreach (WorldEntity info in e.Entities)
                entities[info.ID] = info;
        }

        private void World_DisconnectedEntitiesListReceived(object sender, DisconnectedEntitiesListEventArgs e)
        {
            foreach (Guid id in e.Entities)
            {
                // Without the entity info, later position reports for this ID are skipped. The
                // aircraft is only flagged as timed out, and Update removes it once the removal
                // time has passed since its last report.
                entities.Remove(id);
                NetworkedAircraft aircraft = airplanes.Find(a => a.Id == id);
                if (aircraft != null)
                    aircraft.TimedOut = true;
            }
        }

        private void RemoveAircraft(NetworkedAircraft aircraft)
        {
            // The aircraft is taken out of the list and disposed before the event, so
            // AircraftRemoved handlers get a disposed aircraft as sender.
            airplanes.Remove(aircraft);
            aircraft.Dispose();
            if (AircraftRemoved != null)
                AircraftRemoved(aircraft, EventArgs.Empty);
        }

        bool disablePositionReports;

        /// <summary>
        /// Stops the reports of the user's aircraft, e.g. for a program that only watches.
        /// </summary>
        public bool DisablePositionReports
        {
            // SendPositionReport checks this before anything else it sends.
            set
            {
                disablePositionReports = value;
            }
        }

        /// <summary>
        /// The argument is the frame's time in seconds.
        /// </summary>
        public void Update(float p)
        {
            if (world == null)
                return;
            world.Update();
            totalTime += p;
            // This timer runs down even while the world is not connected, so a plan waiting when
            // the connection comes up goes out at once.
            flightPlanUpdateTime -= p;
            if (world.IsConnected && !connectionPending)
            {
                if (!flightPlanUpdated && flightPlanUpdateTime <= 0)
                    SendFlightPlanUpdate();
                SendPositionReport();
                UpdateLightStates(p);
                UpdateAircraftStates();
                SendStateUpdates();
                UpdateWeather(p);
            }
            // Only the loader queue adds aircraft to airplanes, so listeners hear AircraftAdded
            // exactly when an aircraft joins the list.
            foreach (NetworkedAircraft aircraft in airplaneLoaderQueue.Update())
            {
                airplanes.Add(aircraft);
                if (AircraftAdded != null)
                    AircraftAdded(aircraft, EventArgs.Empty);
            }
            // An aircraft gone from the world, or silent, stays for the removal time and then goes.
            foreach (NetworkedAircraft aircraft in airplanes.ToArray())
            {
                aircraft.Update(p);
                // For example, an aircraft last reported at a totalTime of 100 is removed on the
                // first update after 110.
                if (totalTime - aircraft.LastReportTime > AircraftRemovalTime)
                    RemoveAircraft(aircraft);
            }
        }




        private void SortAirplanes()
        {

        }

        public List<ATCAirspace> CurrentAirspaces
        {
            set 
            {

            }
        }

        public List<ATCAirspace> NearbyAirspaces
        {
            set 
            {

            }
        }

        private void RefreshNearestAirspaceList(float dt)
        {

        }

        private void UpdateWeather(float p)
        {
            // Weather is requested every 25 s and the nearest report is applied every 5 s, each on
            // its own countdown.
            weatherDownloadUpdateTime -= p;
            weatherUpdateTime -= p;
            if (weatherDownloadUpdateTime <= 0)
            {
                weatherDownloadUpdateTime = DownloadUpdateTime;
                DownloadWeatherUpdates();
            }
            if (weatherUpdateTime <= 0)
            {
                weatherUpdateTime = CurrentWeatherUpdateTime;
                UpdateWeather();
            }
        }

        private void World_WeatherUpdateReceived(object sender, WeatherUpdateReceivedEventArgs e)
        {
            // Each report replaces the one held for its station.
            foreach (WeatherReport report in e.Reports)
                weatherReports[report.ICAO] = report;
        }

        /// <summary>
        /// The report of the station nearest to the aircraft becomes the atmosphere's targets; a
        /// report already applied is not applied again.
        /// </summary>
        private void UpdateWeather()
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.Aircraft == null)
                return;
            WeatherReport nearest = NearestReport(core.ToCoordinate(core.Aircraft.State.Position));
            // The test is by reference. A report received again for the same station is a new
            // object, so it is applied even when its text is the same.
            if (nearest == null || nearest == lastAppliedWeatherReport)
                return;
            lastAppliedWeatherReport = nearest;
            var metar = new Weather.Metar();
            metar.Parse(nearest.Metar);
            // The parsed METAR sets targets over a capture of the current atmosphere.
            core.SetWeatherTargets(WeatherState.FromReport(metar, WeatherState.Capture(core.Atmosphere)));
        }

        WeatherReport NearestReport(Coordinate location)
        {
            // Works on a copy of the reports and skips stations the aviation database doesn't
            // know. It gives null when no report is left.
            return weatherReports.Values.ToList().Where(r => AviationDatabase.Instance.GetAirportByICAO(r.ICAO) != null)
                .OrderBy(r => Distance(AviationDatabase.Instance.GetAirportByICAO(r.ICAO), location)).FirstOrDefault();
        }

        /// <summary>
        /// The decoded report of the station nearest to a place (degrees, metres), or null when the
        /// session has sent none.
        /// </summary>
        public WeatherState.WeatherReport GetWeatherReport(float latitude, float longitude, float altitude)
        {
            // The altitude is used only by the decoded report; the search uses latitude and
            // longitude alone.
            WeatherReport nearest = NearestReport(new Coordinate(latitude, longitude));
            if (nearest == null)
                return null;
            var metar = new Weather.Metar();
            metar.Parse(nearest.Metar);
            return new WeatherState.WeatherReport(metar, AviationDatabase.Instance.GetAirportByICAO(nearest.ICAO), altitude);
        }

        /// <summary>
        /// The facilities open in the session with the airports they control, nearest to a place
        /// (degrees) first.
        /// </summary>
        public IEnumerable<KeyValuePair<Place, Frequency>> GetATCFacilitiesNear(float latitude, float longitude)
        {
            var location = new Coordinate(latitude, longitude);
            // Facilities whose airport isn't in the database are dropped. ToList makes the result
            // a snapshot, so a later facility list doesn't change it.
            return ActiveFacilities.Select(f => new KeyValuePair<Place, Frequency>(AviationDatabase.Instance.GetAirportByICAO(f.Airport), f))
                .Where(f => f.Key != null).OrderBy(f => Distance(f.Key, location)).ToList();
        }

        /// <summary>
        /// The open facility COM1 (the first frequency tuned) listens to, or null on unicom.
        /// </summary>
        public Frequency CurrentFrequencyInfo
        {
            // An empty frequency set gives Guid.Empty, which is then matched like any other
            // facility ID.
            get { return world == null ? null : ActiveFacilities.FirstOrDefault(f => f.ID == world.Frequencies.FirstOrDefault()); }
        }

        /// <summary>
        /// Tunes COM1 to the highest frequency open in the session; false when none is.
        /// </summary>
        public bool TryTuneToHighestFrequency(out double frequency)
        {
            // On a tie, OrderByDescending keeps the facilities' order, so the first of them in
            // ActiveFacilities wins.
            Frequency highest = ActiveFacilities.OrderByDescending(f => f.Value).FirstOrDefault();
            frequency = highest == null ? 0 : highest.Value;
            // Tune replaces the whole set, so COM2 and unicom are no longer heard after this.
            if (highest != null)
                Tune(highest.ID);
            // On false, frequency is 0 and the tuning is left as it was.
            return highest != null;
        }

        /// <summary>
        /// Meters from the place to the location.
        /// </summary>
        private static double Distance(Place place, Coordinate location)
        {
            double east, north;
            // Offset gives the location's east and north distances in metres from the place; the
            // result is their straight-line sum on a flat plane.
            AirportManager.Offset(place.Position.Latitude, place.Position.Longitude, location, out east, out north);
            return Math.Sqrt(east * east + north * north);
        }

        /// <summary>
        /// Downloads the reports of the airports within the download range (in nautical miles) of
        /// the aircraft.
        /// </summary>
        private void DownloadWeatherUpdates()
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.Aircraft == null)
                return;
            Coordinate location = core.ToCoordinate(core.Aircraft.State.Position);
            // Every airport in the database is checked against 500 nautical miles turned into
            // metres, and the ICAO codes of those inside the range are requested.
            DownloadWeatherUpdates(AviationDatabase.Instance.Airports.Where(a => Distance(a, location) < weatherDownloadRange * ConversionFactors.MetersPerNauticalMile).Select(a => a.ICAO).ToArray());
        }
        public async void DownloadWeatherUpdates(string[] filter)
        {
            await world.RequestWeather(filter);
        }

        private void SendFlightPlanUpdate()
        {
            // The flag is set before the core check, so the update counts as sent even when no
            // core exists.
            flightPlanUpdated = true;
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null)
                return;
            var waypoints = core.FlightPlan.Waypoints;
            // The destination is the last waypoint's ICAO, or null with no waypoints.
            entity.Destination = waypoints.Count > 0 ? waypoints[waypoints.Count - 1].ICAO : null;
            world.UpdateEntity(entity);
        }

        private void SendPositionReport()
        {
            var core = Core.InfiniteRunwayCore.Instance;
            long now = Environment.TickCount64;
            // A report goes out when reports are on and an aircraft exists, and either a report is
            // forced or the interval has passed since the last one. For example, with an interval
            // of 1000 ms, a call 600 ms after the last report returns at once.
            if (disablePositionReports || core == null || core.Aircraft == null || !positionUpdatePending && now - lastPositionReport < ATC.HttpClient.AirplaneUpdateIntervalMilliseconds)
                return;
            // The flag and the time are both reset, so the next report waits a full interval.
            positionUpdatePending = false;
            lastPositionReport = now;
            var state = core.Aircraft.State;
            Coordinate location = core.ToCoordinate(state.Position);
            world.SendPositionReport(new PositionReport
            {
                Latitude = location.Latitude,
                Longitude = location.Longitude,
                Altitude = location.Altitude,
                Track = state.HeadingTrue,
                Speed = state.GroundSpeedKts,
                VerticalSpeed = state.VerticalSpeed,
            });
            networkStatus.Sent++;
        }

        private void SendStateUpdates()
        {
            // Nothing is sent when no change is queued.
            if (stateUpdatesCache.Count == 0)
                return;
            world.SendStateUpdates(stateUpdatesCache.Values);
            // The queue is emptied right after the send, so each change goes out once.
            stateUpdatesCache.Clear();
        }



        private void QueueStateUpdate(int propertyId, string value, bool force)
        {
            AircraftStateInfo queued;
            // An unforced value equal to the one already queued for the property is ignored. A
            // different value replaces it; for example flaps queued "1" then "2" before a send go
            // out only as "2".
            if (!force && stateUpdatesCache.TryGetValue(propertyId, out queued) && (string)queued.Value == value)
                return;
            stateUpdatesCache[propertyId] = new AircraftStateInfo { Type = propertyId, Value = value };
        }

        private void World_PositionReportListReceived(object sender, PositionReportListEventArgs e)
        {
            var core = Core.InfiniteRunwayCore.Instance;
            foreach (PositionReport report in e.Reports)
            {
                // Guid.Parse throws on a report ID that is not a GUID.
                Guid id = Guid.Parse(report.Id);
                WorldEntity info;
                // Reports for an entity whose info hasn't arrived are skipped.
                if (!entities.TryGetValue(id, out info))
                    continue;
                // An aircraft already in the loader queue is found there, so repeated reports
                // don't queue it twice.
                NetworkedAircraft aircraft = airplanes.Find(a => a.Id == id) ?? airplaneLoaderQueue.Find(id);
                if (aircraft == null)
                {
                    // The name is the callsign, or the display name when there is no callsign. The
                    // model is the aircraft whose ID matches the entity's AircraftID.
                    aircraft = new NetworkedAircraft(id, info.CallSign ?? info.DisplayName);
                    aircraft.Aircraft = new Core.AircraftBase { IFCUserCredential = new UserCredential { UserID = id.ToString() } };
                    airplaneLoaderQueue.Add(aircraft, DynamicList.Aircraft.Find(a => a.ID == info.AircraftID));
                }
                var coordinate = new Coordinate(report.Latitude, report.Longitude) { Altitude = report.Altitude };
                // Outside a flight (a controller's) the world's origin is this program's place, its airport.
                Vector3 location = core != null ? core.ToPosition(coordinate) : Core.InfiniteRunwayCore.ToPosition(new Coordinate(entity.Latitude ?? 0, entity.Longitude ?? 0), coordinate);
                // The track goes from degrees to radians, and the speed from knots to metres per
                // second (× 0.514444).
                float track = MathHelper.ToRadians((float)report.Track), speed = (float)report.Speed * 0.514444f;
                // East is sin(track) on X and north is −cos(track) on Z. For example, a track of
                // 90° at 100 kt gives about (51.4, vertical speed, 0).
                aircraft.Report(report, location, new Vector3((float)Math.Sin(track) * speed, (float)report.VerticalSpeed, -(float)Math.Cos(track) * speed), coordinate);
                // Reports count for aircraft still in the loader queue too, so their removal clock
                // starts here.
                aircraft.LastReportTime = totalTime;
            }
        }

        private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
        {
            // The event is passed on with this manager as sender instead of the world.
            if (MessageSent != null)
                MessageSent(this, e);
        }

        private static void AutoAddHoldingPattern(ATCMessageReceivedEventArgs e)
        {

        }

        private void UpdateFrequencyBusy()
        {

        }

        private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
        {
            // The message is logged before MessageReceived fires, so handlers already find it in
            // the log.
            messageManager.Log.Add(e.Message);
            if (MessageReceived != null)
                MessageReceived(this, e);
        }

        internal void Render()
        {
            RenderAirplanes();
        }

        public void RenderAirplaneMarkers(RenderingContext renderingContext)
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.CurrentCamera == null)
                return;
            // Each aircraft in front of the camera is named where it is on the screen.
            Viewport viewport = renderingContext.Game.GraphicsDevice.Viewport;
            foreach (NetworkedAircraft aircraft in airplanes)
            {
                // Each aircraft is projected 8 units above its position. A depth outside 0 to 1
                // means the point is behind the camera or past the far plane, so no label is
                // drawn.
                Vector3 place = viewport.Project(aircraft.AirplaneEntity.LocalPosition + new Vector3(0, 8, 0), core.CurrentCamera.Projection, core.CurrentCamera.View, Matrix.Identity);
                if (place.Z < 0 || place.Z > 1)
                    continue;
                // The label sits in a box 300 wide and 30 high, centred on the point across and
                // ending at it below.
                renderingContext.DrawString(UIResources.NormalFont, UIResources.FontSizeSmall, aircraft.Name + " " + aircraft.Label, new Rectangle((int)place.X - 150, (int)place.Y - 30, 300, 30), HorizontalAlignment.Center, VerticalAlignment.Bottom, Trimming.None, false, Color.White);
            }
        }

        private void RenderAirplanes()
        {
            var core = Core.InfiniteRunwayCore.Instance;
            if (core == null || core.Earth == null || core.CurrentCamera == null)
                return;
            // Each aircraft's matrix rotates first and then moves it to its place; a frame without
            // an earth or camera draws no traffic.
            core.Earth.RenderTraffic(airplanes.Select(a => Matrix.CreateFromQuaternion(a.AirplaneEntity.LocalRotation) * Matrix.CreateTranslation(a.AirplaneEntity.LocalPosition)), core.CurrentCamera, core.ShadingData, core.FogQuality);
        }

        internal void ReportUser(Guid guid, string initiatorName, double ghostingTime = 0)
        {
            // The report names the user, who made it, and the ghosting time, which defaults to 0.
            world.Send("report", new { UserID = guid, Initiator = initiatorName, GhostingTime = ghostingTime });
        }


        internal void RateUser(ControllerRatingRequest currentMessage)
        {
            world.Send("rate", currentMessage);
        }

        internal void GhostUser()
        {
            // Sends this user's own ID under "ghost".
            world.Send("ghost", new { UserID = entity.UserID });
        }

        ATCFlightStrip aircraftFlightStrip;

        public ATCFlightStrip AircraftFlightStrip
        {
            set 
            {

            }
        }
    }
}
