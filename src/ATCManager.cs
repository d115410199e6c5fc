using Alvatec.InfiniteRunway.Cloud;
using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.ATC;
using ProtoBuf;
using System.Net.Http;
using System.Net.Http.Headers;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.ATC.Logging;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Online ATC session: owns the connection to the shared world, the other aircraft, airspaces,
    /// weather reports and radio messages.
    /// </summary>
    public class ATCManager
    {
        /// <summary>
        /// Local ATC settings stored with protobuf. The ProtoMember numbers fix the stored layout,
        /// so changing them stops files saved earlier from loading the same way.
        /// </summary>
        [ProtoContract]
        public class ATCSettings
        {
            private string username = null;
            private string callsign;

            [ProtoMember(1)]
            public string Username
            {
                set { username = value; }
            }

            [ProtoMember(2)]
            public string Callsign
            {
                set { callsign = value; }
            }
        }

        /// <summary>
        /// File that holds the serialized ATCSettings.
        /// </summary>
        private const string ATCSettingsFilename = "ATCSettings.pbf";
        
        public event EventHandler<ATCMessageReceivedEventArgs> MessageReceived;
        public event EventHandler<ATCMessageReceivedEventArgs> MessageSent;

        public MessageShortcutManager MessageShortcutManager
        {
            set
            {

            }
        }

        public bool FrequencyBusy
        {
            set
            {

            }
        }

        public NetworkStatusInfo NetworkStatus
        {
            set
            {

            }
        }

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

        /// <summary>
        /// Default cap on how many other aircraft get a 3D model.
        /// </summary>
        static int max3DModels = 100;

        /// <summary>
        /// Counts reconnection attempts during a single connection-recovery phase.
        /// </summary>
        int reconnectionTries = 0;
        bool connectionRecovery = false;

        /// <summary>
        /// Starts at 2, so the first flight-plan update is due 2 seconds after start.
        /// </summary>
        private float flightPlanUpdateTime = 2f;

        private bool flightPlanUpdated = false;

        /// <summary>
        /// Latest state update per aircraft, keyed by the integer id.
        /// </summary>
        protected Dictionary<int, AircraftStateInfo> stateUpdatesCache;

        List<ATCAirspace> airspaces;
        /// <summary>
        /// The same airspaces as the airspaces list, grouped by airport for lookup.
        /// </summary>
        protected Dictionary<AirportDefinition, List<ATCAirspace>> airspacesByAirport;

        /// <summary>
        /// Last light states sent, kept so a change can be detected and sent on its own.
        /// </summary>
        bool lastStrobeState, lastNavLightsState, lastLandingLightState, lastBeaconState;

        private float totalTime;

        private float pingUpdateTime;
        private Random r;

        /// <summary>
        /// Distances to the other aircraft; read together with SortedAirplaneIndices, which holds
        /// the order after sorting.
        /// </summary>
        public float[] DistanceArray;

        public int[] SortedAirplaneIndices;

        private float nearestAirportListRefreshTime;

        private List<ATCAirspace> currentAirspaces;

        private List<ATCAirspace> nearbyAirspaces;

        WeatherReport lastAppliedWeatherReport = null;

        /// <summary>
        /// Weather reports keyed by string, so a newer report for the same key replaces the older
        /// one.
        /// </summary>
        Dictionary<string, WeatherReport> weatherReports = new Dictionary<string, WeatherReport>();
        private float weatherUpdateTime;
        private float weatherDownloadUpdateTime;

        /// <summary>
        /// Weather reports are downloaded every 25 seconds, while the current weather is re-applied
        /// every 5.
        /// </summary>
        private float DownloadUpdateTime = 25f;
        private float CurrentWeatherUpdateTime = 5f;

        /// <summary>
        /// Only reports within this range are downloaded.
        /// </summary>
        private float weatherDownloadRange = 500;

        /// <summary>
        /// Kept as a long, so it holds a tick or timestamp count rather than seconds.
        /// </summary>
        private long lastPositionReport = 0;

        private Version version2;

        private bool positionUpdatePending;

        private AirplaneLoaderQueue airplaneLoaderQueue;

        private MessageShortcutManager shortcutMessageManager;
        private bool frequencyBusy;

        private NetworkStatusInfo networkStatus;
        /// <summary>
        /// Grace period before an aircraft that stops reporting is removed, so a short gap does not
        /// remove it and add it again.
        /// </summary>
        private static float AircraftRemovalTime = 10f;

        /// <summary>
        /// Uses 0 for floor, ceiling and radius, leaving the size to AddAirspace.
        /// </summary>
        private void CreateAirspace(AirportDefinition airport)
        {
            AddAirspace(airport, 0, 0, 0);
        }

        private void AddAirspace(AirportDefinition airport, float floor, float ceiling, float radius)
        {

        }

        public ATCManager()
        {
        }

        public static void UpdateAirlpaneCount()
        {
           
        }

        private void Log_SendLogRequested(object sender, EventArgs e)
        {
        }

        private void Log_LogEntryAdded(object sender, LogEntryEventArgs e)
        {
            
        }

        /// <summary>
        /// Pings for the high- and low-priority channels, tracked separately.
        /// </summary>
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
            set
            {

            }
        }

        WorldEntity entity;

        public WorldEntity Entity
        {
            set
            {

            }
        }

        ATCMessageManager messageManager;

        public ATCMessageManager MessageManager
        {
            set
            {

            }
        }
        List<NetworkedAircraft> airplanes;

        public List<NetworkedAircraft> Airplanes
        {
            set
            {

            }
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
        /// Set while a connection attempt is under way, so a second attempt does not start.
        /// </summary>
        bool connectionPending;

        internal void Disconnect()
        {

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

        }

        /// <summary>
        /// async void: the caller cannot await it, and exceptions it raises do not reach the
        /// caller.
        /// </summary>
        public async void Connect(WorldEntity entity)
        {

        }

        private void ConnectInternal()
        {

        }



        private void World_ActiveATCListReceived(object sender, ActiveATCListEventArgs e)
        {

        }

        private void World_CallSignUpdateReceived(object sender, CallSignUpdateEventArgs e)
        {

        }

        private void World_DiscplinaryActionNotificationReceived(object sender, DisciplinaryActionNotificationEventArgs e)
        {

        }

        /// <summary>
        /// async void: the caller cannot know when ending the flight has finished.
        /// </summary>
        internal async void EndFlight()
        {

        }

        private void World_PongReceived(object sender, PongReceivedEventArgs e)
        {

        }

        private void SetStartPosition()
        {
            
        }

        private static void MoveToParking()
        {

        }

        private void World_ConnectionFailed(object sender, EventArgs e)
        {

        }

        private void HandleReconnection()
        {

        }

        private void HandleDisconnection()
        {

        }

        private void DisconnectWorldEvents()
        {

        }

        public void UpdateCallsign(string callsign)
        {

        }

        private void World_Disconnected(object sender, DisconnectionEventArgs e)
        {

        }

        private void UpdateDisabledStates()
        {
        }

        private void RemoveAllAircraft()
        {
        }

        private void UpdateLightStates(float dt)
        {
           
        }

        private void World_ConnectionEstablished(object sender, EventArgs e)
        {

        }

        


        private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
        {
            
        }

        private void Aircraft_SpoilersStateChanged(object sender, EventArgs e)
        {

        }


        private void Aircraft_ReverseStateChanged(object sender, EventArgs e)
        {

        }

        private void Aircraft_GearStateChanged(object sender, EventArgs e)
        {

        }

        private void Aircraft_FlapsIndexChanged(object sender, EventArgs e)
        {
        }



        /*--
            UPDATES
        ---*/

        private void World_AircraftStateUpdateListReceived(object sender, AircraftStateUpdateListEventArgs e)
        {

        }

        /// <summary>
        /// Applies a batch of state updates received from the world to the matching aircraft.
        /// </summary>
        private void ApplyStateChange(AircraftStateUpdateListEventArgs e)
        {

        }

        private void World_EntityInfoUpdateListReceived(object sender, EntityInfoUpdateListEventArgs e)
        {

        }

        private void World_DisconnectedEntitiesListReceived(object sender, DisconnectedEntitiesListEventArgs e)
        {

        }

        private void RemoveAircraft(NetworkedAircraft aircraft)
        {

        }

        public bool DisablePositionReports
        {
            set
            {

            }
        }

        /// <summary>
        /// Per-frame entry point; p is the elapsed time.
        /// </summary>
        public void Update(float p)
        {

        }




        /// <summary>
        /// Refreshes SortedAirplaneIndices from DistanceArray, so the closest aircraft come first.
        /// </summary>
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

        }

        private void World_WeatherUpdateReceived(object sender, WeatherUpdateReceivedEventArgs e)
        {
        }

        private void UpdateWeather()
        {
            
        }

        private void DownloadWeatherUpdates()
        {

        }
        /// <summary>
        /// Downloads reports only for the given filter entries. async void, so the caller cannot
        /// await it.
        /// </summary>
        public async void DownloadWeatherUpdates(string[] filter)
        {

        }

        private void SendFlightPlanUpdate()
        {
            
        }

        private void SendPositionReport()
        {


        }

        private void SendStateUpates()
        {
            

        }



        /// <summary>
        /// When force is true, the value is queued even if it has not changed.
        /// </summary>
        private void QueueStateUpdate(int propertyId, string value, bool force)
        {
        }

        private void World_PositionReportListReceived(object sender, PositionReportListEventArgs e)
        {

        }

        private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
        {

        }

        /// <summary>
        /// Adds a holding pattern based on the message that was sent.
        /// </summary>
        private static void AutoAddHoldingPattern(ATCMessageReceivedEventArgs e)
        {

        }

        private void UpdateFrequencyBusy()
        {

        }

        private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
        {

        }

        internal void Render()
        {

        }

        public void RenderAirplaneMarkers(RenderingContext renderingContext)
        {
            
        }

        private void RenderAirplanes()
        {

        }

        internal void ReportUser(Guid guid, string initiatorName, double ghostingTime = 0)
        {

        }


        internal void RateUser(ControllerRatingRequest currentMessage)
        {


        }

        internal void GhostUser()
        {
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
