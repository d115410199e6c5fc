using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using UIKit;
using Alvatec.Framework;
using Alvatec.Physics;
using Alvatec.Physics.BEPU;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.ATC.Utils;
using InfiniteFlight;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway.Core
{
    public class InfiniteRunwayCore
    {
        #region Fields

        public const string ApplicationName = "Infinite Flight";

        private StringBuilder displayTextString = new StringBuilder();

        protected bool unloadingFlight;
        protected float fpsTime;
        protected int frames;
        protected float frameTime;
        private int _fps;
        private List<AircraftBase> aircrafts = new List<AircraftBase>();
        protected UserAircraft _aircraft;
        protected nint _controlHandle = 0;
        protected float _rest;
        protected Action[] initializeActions;
        private IAircraftPhysicsEngine _physicsEngine;
        private bool showDebug;
        private bool _isPaused;
        private List<CameraContainer> cameraContainers;
        private int currentCameraContainerIndex;
        private CameraBase _currentCamera;
        private Situation _currentSituation;
        protected string loadingStateString;
        private bool isObserver;
        protected AircraftManager aircraftManager;
        private ATCManager atcManager;
        private CameraContainer currentCameraContainer;
        private int initializeStep;
        private StateManager stateManager;
        private Earth earth;

        private AviationDataManager aviationDataManager;
        private Atmosphere atmosphere;
        private static InfiniteRunwayCore instance;
        private AirportManager airportManager;
        private bool initialized;
        private GameState gameState;
        private List<Scenery> sceneries;
        private Scenery currentScenery;
        private InAppPurchaseManager inAppPurchaseManager;
        private ReplayManager replayManager;
        private bool disableReplay;
        private bool disablePositionReset;
        private bool disableWeatherChanges;
        private bool disableTimeChanges;
        private bool disablePause;
        private bool disableSettingsChanges;
        private bool disableWeightAndBalance;
        private long lastMemoryUsage;
        private int lastMemoryUpdate;
        private long memoryUsageDelta;

        public event EventHandler AtmosphereSettingsChanged;
        private float targetVisibility;
        private float targetTurbulence;
        private float targetWindVelocity;
        private float targetGustVelocity;
        private float targetWindDirection;
        private FlightRatingResults lastFlightRating;
        private DateTime flightStart;

        /// <summary>
        /// Watches the flight for its landings and the rules it breaks.
        /// </summary>
        public ATCFlightAnalyzer FlightAnalyzer { get; private set; }
        public readonly ShadingData ShadingData = new ShadingData();
        public float[] DistanceArray;
        public int[] SortedAirplaneIndices;
        public event EventHandler Paused;
        public event EventHandler<UpdateEventArgs> AfterUpdate;
        public event EventHandler CameraChanged;

        #endregion

        #region Properties

        public bool IsObserver
        {
            get { return this.isObserver; }
            set
            {
                this.isObserver = value;
            }
        }

        public int Fps
        {
            get { return this._fps; }
            set { this._fps = value; }
        }

        public Fog FogQuality {
			get;
		} = new Fog();

        /// <summary>
        /// Calls to these profiling methods are removed from the build unless the PROFILE symbol is
        /// defined, so their arguments are not evaluated either.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("PROFILE")]
        public static void StartProfile(string name)
        {
            // not supported
        }

        [System.Diagnostics.ConditionalAttribute("PROFILE")]
        public static void StopProfile(string name)
        {
            // not supported
        }

        [System.Diagnostics.ConditionalAttribute("PROFILE")]
        public static void ResetProfile()
        {
            // not supported
        }

        [System.Diagnostics.ConditionalAttribute("PROFILE")]
        public static void DumpProfile()
        {
            // not supported
        }

        public List<AircraftBase> AircraftList
        {
            get { return this.aircrafts; }
            set { this.aircrafts = value; }
        }

        /// <summary>
        /// Assigning a new aircraft takes the old one out of the shared aircraft list so it is no
        /// longer counted among the others.
        /// </summary>
        public UserAircraft Aircraft
        {
            get { return this._aircraft; }
            set
            {
                // Setting the same aircraft again does nothing, so the aircraft is never taken out
                // of the list by a repeat assignment.
                if (this._aircraft == value) return;
                if (this.aircrafts.Contains(this._aircraft)) this.aircrafts.Remove(this._aircraft);
                this._aircraft = value;
            }
        }

        public ATCManager ATCManager
        {
            get { return atcManager; }
            set { atcManager = value; }
        }

        public IAircraftPhysicsEngine PhysicsEngine
        {
            get { return this._physicsEngine; }
            set { this._physicsEngine = value; }
        }

        public bool ShowDebug
        {
            get { return this.showDebug; }
            set { this.showDebug = value; }
        }

        /// <summary>
        /// A paused flight keeps its state: the aircraft, its systems and the air stand still
        /// until it resumes. Each change raises Paused.
        /// </summary>
        public bool IsPaused
        {
            get { return this._isPaused; }
            set
            {
                if (this._isPaused == value || (value && this.disablePause)) return;
                this._isPaused = value;
                this.GameState = value ? GameState.Paused : GameState.Playing;
                this.Paused(this, EventArgs.Empty);
            }
        }

        public List<CameraContainer> CameraContainers
        {
            get { return this.cameraContainers; }
            set { this.cameraContainers = value; }
        }

        public CameraContainer CurrentCameraContainer
        {
            get { return this.currentCameraContainer; }
            set
            {
                if (this.currentCameraContainer != value)
                {
                    this.currentCameraContainer = value;
                }
            }
        }

        /// <summary>
        /// Deactivates the outgoing camera before the new one is activated, then raises
        /// CameraChanged once per real change.
        /// </summary>
        public CameraBase CurrentCamera
        {
            get { return this._currentCamera; }
            private set
            {
                if (this._currentCamera != value)
                {
                    // The first assignment has no previous camera to deactivate.
                    if (this._currentCamera != null) this._currentCamera.Deactivate(this._currentCamera);

                    this._currentCamera = value;
                    // A null value is not checked for, so assigning null throws here after the old
                    // camera has already been deactivated.
                    this._currentCamera.Activate(this._currentCamera);

                    // Raised only after the new camera is active, so handlers always see the new
                    // camera.
                    if (this.CameraChanged != null) this.CameraChanged(this, new EventArgs());
                }
            }
        }

        public StateManager StateManager
        {
            get { return this.stateManager; }
            set { this.stateManager = value; }
        }

        public Earth Earth
        {
            get { return this.earth; }
            protected set
            {
                if (this.earth != value) this.earth = value;
            }
        }

        public AviationDataManager AviationDataManager
        {
            get { return this.aviationDataManager; }
            set { this.aviationDataManager = value; }
        }

        public Atmosphere Atmosphere
        {
            get { return this.atmosphere; }
            set { this.atmosphere = value; }
        }

        public static InfiniteRunwayCore Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        public AirportManager AirportManager
        {
            get { return airportManager; }
            set { airportManager = value; }
        }

        /// <summary>
        /// The place of the world's origin: x runs east and -z north from it, y is the height.
        /// </summary>
        public Alvatec.InfiniteRunway.Coordinate OriginLocation
        {
            get; set;
        }

        public bool Initialized
        {
            get { return this.initialized; }
            set { this.initialized = value; }
        }

        public GameState GameState
        {
            get { return this.gameState; }
            set
            {
                this.gameState = value;
            }
        }

        public Situation CurrentSituation
        {
            get { return this._currentSituation; }
            set
            {
                this._currentSituation = value;
            }
        }

        public List<Scenery> Sceneries
        {
            get { return this.sceneries; }
            set
            {
                this.sceneries = value;
            }
        }

        public FlightPlan FlightPlan { get; } = new FlightPlan();

        public Scenery CurrentScenery
        {
            get { return this.currentScenery; }
            set
            {
                if (this.currentScenery != value)
                {
                    this.currentScenery = value;
                }
            }
        }

        public string LoadingStateString
        {
            get { return this.loadingStateString; }
            set
            {
                if (this.loadingStateString != value)
                {
                    this.loadingStateString = value;
                }
            }
        }

        public InAppPurchaseManager InAppPurchaseManager
        {
            get { return this.inAppPurchaseManager; }
            set { this.inAppPurchaseManager = value; }
        }

        public ReplayManager ReplayManager
        {
            get { return this.replayManager; }
            set { this.replayManager = value; }
        }

        public bool DisableReplay
        {
            get { return this.disableReplay; }
            set { this.disableReplay = value; }
        }

        public bool DisablePositionReset
        {
            get { return this.disablePositionReset; }
            set { this.disablePositionReset = value; }
        }

        public bool DisableWeatherChanges
        {
            get { return this.disableWeatherChanges; }
            set { this.disableWeatherChanges = value; }
        }

        public bool DisableTimeChanges
        {
            get { return this.disableTimeChanges; }
            set { this.disableTimeChanges = value; }
        }

        public bool DisablePause
        {
            get { return this.disablePause; }
            set { this.disablePause = value; }
        }

        public bool DisableSettingsChanges
        {
            get { return this.disableSettingsChanges; }
            set { this.disableSettingsChanges = value; }
        }

        public bool DisableWeightAndBalance
        {
            get { return this.disableWeightAndBalance; }
            set { this.disableWeightAndBalance = value; }
        }

        public FlightRatingResults LastFlightRating
        {
            get { return this.lastFlightRating; }
            set { this.lastFlightRating = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The handle is the window the input devices attach to. The core is the one simulator:
        /// it becomes the static instance, and the default handlers keep its events non-null.
        /// </summary>
        public InfiniteRunwayCore(nint handle)
        {
            instance = this;
            this._controlHandle = handle;
            this.Paused += DefaultPausedHandler;
            this.AfterUpdate += DefaultAfterUpdateHandler;
            this.CameraChanged += DefaultCameraChangedHandler;
            this.AtmosphereSettingsChanged += DefaultAtmosphereSettingsChangedHandler;
        }

        /// <summary>
        /// The controls the user flies with (roll, pitch, yaw, the trims and the throttle).
        /// </summary>
        public FlightCommands FlightCommands { get; private set; }

        /// <summary>
        /// The local time of day at the origin.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// The weather layers scripts set (ResetWeather, the lessons).
        /// </summary>
        public Alvatec.Simulation.Scenery.WeatherLayers Weather { get; } = new Alvatec.Simulation.Scenery.WeatherLayers();

        /// <summary>
        /// The weather the flight moves to, as a script sets it: wind from a heading (m/s),
        /// turbulence and the temperature at the ground.
        /// </summary>
        public void SetWeather(float windDirection, float windSpeed, float turbulence, float temperature)
        {
            this.targetWindDirection = windDirection;
            this.targetWindVelocity = windSpeed;
            this.targetTurbulence = turbulence;
            this.atmosphere.SetTemperature(temperature, 0);
        }

        #endregion

        #region Bootstrap

        public void InitializePurchaseManager()
        {
        }

        /// <summary>
        /// Reads the scenery packs that come with the program and loads the tiles of the one the
        /// situation starts in.
        /// </summary>
        public void InitializeSceneryDatabase()
        {
            DeviceProfile.Initialize();
            this.sceneries = Scenery.LoadDatabase();
            var situation = this._currentSituation;
            this.CurrentScenery = this.sceneries.Find(s => s.Bounds.Contains(situation.StartLongitude, situation.StartLatitude)) ?? this.sceneries[0];
            this.currentScenery.Initialize();
        }

        private void CopySceneryFilesToStorage()
        {
        }

        internal void Uninitialize()
        {
            // Unsubscribe the disconnection handler before the manager is destroyed and the queue
            // is dropped, so a late packet cannot reach this core after teardown.
            if (this.aircraftManager != null && this.aircraftManager.ConnectionQueue != null)
            {
                this.aircraftManager.ConnectionQueue.PacketReceived -= new PacketReceivedEventHandler(this.World_DisconnectionPacketReceived);
                this.aircraftManager.ConnectionQueue = null;
            }

            // Checked again on its own because the block above only runs when a connection queue
            // exists; a manager without one must still be destroyed here.
            if (this.aircraftManager != null)
            {
                this.aircraftManager.Destroy();
                this.aircraftManager = null;
            }

			// ATC is reached through a static instance, not this core's field, so it must be
			// destroyed and cleared here or the next flight would find the old manager.
			if (ATCManager.Instance != null)
			{
				ATCManager.Instance.Destroy();
				ATCManager.Instance = null;
			}

            // The user aircraft is destroyed and nulled so the Aircraft setter and the
            // disconnection handler see no aircraft once the flight is gone.
            if (this._aircraft != null)
            {
                this._aircraft.Destroy();
                this._aircraft = null;
            }
            // The camera is destroyed but the field keeps its reference, so a later CurrentCamera
            // assignment will still call Deactivate on this destroyed camera first.
            if (this._currentCamera != null)
            {
                this._currentCamera.Destroy();
            }
            // The other cameras let go of the aircraft's camera definitions.
            if (this.cameraContainers != null)
            {
                foreach (var container in this.cameraContainers) container.Destroy();
            }
            // Earth is disposed and nulled so a later Earth assignment starts from an empty field.
            if (this.earth != null)
            {
                this.earth.Dispose();
                this.earth = null;
            }

            // The airport point lists are static and outlive this core; they are cleared so the
            // next flight does not build on the old points.
            Alvatec.InfiniteRunway.Scenery.Airports.AirportPoints.Points.Clear();
            Alvatec.InfiniteRunway.Scenery.Airports.AirportPoints.WorldMapPoints.Clear();
            MapTilesManager.Dispose();

            // Set only after every subsystem has been released, and before the collection, so
            // anything that reads the flag finds the flight already unloaded.
            this.unloadingFlight = true;
            // Forces a collection right after the large earth, aircraft and scenery objects are
            // released, freeing their memory before another flight loads.
            GC.Collect();
        }

        protected virtual void ApplyApplicationSettings()
        {
            // Selects the first camera container as the default view.
            this.SetCurrentCameraContainer(0);

            // Subscribed here, not in the constructor; each call adds one more subscription, so
            // calling this twice makes PausedChanged run twice per Paused event.
            this.Paused += this.PausedChanged;
        }

        /// <summary>
        /// The input system outlives a flight (the controls setup edits it before any flight), so
        /// the first call builds it with its saved bindings and later flights reuse it.
        /// </summary>
        public virtual void InitializeInputSystem()
        {
            InputService.Initialize(this._controlHandle);
            this.FlightCommands = InputService.Instance.FlightCommands;
            this.ResetControls();
        }

        /// <summary>
        /// A flight starts and ends with the controls centred, the throttle closed and nothing
        /// holding them.
        /// </summary>
        private void ResetControls()
        {
            foreach (var axis in this.FlightCommands.Axes)
            {
                axis.Override = false;
                axis.AdditionalValue = -axis.AxisValue;
            }
        }

        public void InitializeAviationDatabase()
        {
            this.airportManager = new AirportManager(this.currentScenery);
            this.aviationDataManager = new AviationDataManager(this.currentScenery);
        }

        /// <summary>
        /// Puts this simulator's handlers (cameras, brakes, flaps, gear, pause) on the commands;
        /// assigning replaces the handlers of an earlier flight.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            CommandsManager commands = InputService.Instance.CommandsManager;
            commands.NextCameraCommand.Executing = this.OnNextCameraCommand;
            commands.PreviousCameraCommand.Executing = this.OnPreviousCameraCommand;
            // The camera groups by their keys; the view turns and zooms while a camera key is held.
            commands.SetFollowCameraCommand.Executing = p => this.SetCurrentCameraContainer(typeof(FollowCamera));
            commands.SetCockpitCameraCommand.Executing = p => this.SetCurrentCameraContainer(typeof(OnboardCameras));
            commands.SetOnboardCameraCommand.Executing = p => this.SetCurrentCameraContainer(typeof(OnboardCameras));
            commands.SetVirtualCockpitCameraCommand.Executing = p => this.SetCurrentCameraContainer(typeof(VirtualCockpitCamera));
            commands.CameraMoveLeft.Executing = p => this.AdjustCamera(0.03f, 0, 0);
            commands.CameraMoveRight.Executing = p => this.AdjustCamera(-0.03f, 0, 0);
            commands.CameraMoveUp.Executing = p => this.AdjustCamera(0, 0.03f, 0);
            commands.CameraMoveDown.Executing = p => this.AdjustCamera(0, -0.03f, 0);
            commands.CameraZoomIn.Executing = p => this.AdjustCamera(0, 0, 0.05f);
            commands.CameraZoomOut.Executing = p => this.AdjustCamera(0, 0, -0.05f);
            // The aircraft's own commands: brakes while held, the parking brake, flaps, gear, pause.
            commands.ParkingBrakesCommand.Executing = this.OnParkingBrakesCommand;
            commands.BrakesCommand.Executing = this.OnBrakesCommand;
            commands.BrakesCommand.Released = () => { if (this._aircraft != null) this._aircraft.IsBraking = false; };
            commands.FlapsDown.Executing = this.OnFlapsDownCommand;
            commands.FlapsUp.Executing = this.OnFlapsUpCommand;
            commands.FlapsFullDown.Executing = this.OnFlapsFullDownCommand;
            commands.FlapsFullUp.Executing = this.OnFlapsFullUpCommand;
            commands.LandingGear.Executing = this.OnLandingGearCommand;
            commands.TogglePause.Executing = this.OnTogglePauseCommand;
            // Spoilers, reversers, the tug, the autopilot and the lights.
            commands.Spoilers.Executing = this.OnSpoilersCommand;
            commands.ReverseThrust.Executing = this.OnReverseThrustCommand;
            commands.PushbackCommand.Executing = this.OnPushbackCommand;
            commands.AutopilotToggleCommand.Executing = this.OnAutopilotToggleCommand;
            commands.NavLightsCommand.Executing = p => this.OnLightsCommand(LightType.Navigation);
            commands.BeaconLightsCommand.Executing = p => this.OnLightsCommand(LightType.Beacon);
            commands.StrobeLightsCommand.Executing = p => this.OnLightsCommand(LightType.Strobe);
            commands.LandingLightsCommand.Executing = p => this.OnLightsCommand(LightType.Landing);
            commands.TaxiLightsCommand.Executing = p => this.OnLightsCommand(LightType.Taxi);
            // The flight plan: waypoints by their identifiers, a leg by its number.
            commands.AddWaypointsCommand.Executing = p => this.FlightPlan.AddWaypoints(p.Select(w => FlightPlanWaypoint.Find(w.Value)).Where(w => w != null));
            commands.ClearFlightPlanCommand.Executing = p => this.FlightPlan.Clear();
            commands.ActivateFlightPlanLegCommand.Executing = p => this.FlightPlan.ActivateLeg(int.Parse(p[0].Value));
        }

        /// <summary>
        /// Sets up the loading: Update then runs one step a frame, so the loading page can show
        /// LoadingStateString between them, and calls PerformPostInitialize after the last.
        /// </summary>
        public void Initialize()
        {
            this.initializeActions = new Action[] { this.InitializeStep1, this.InitializeStep2, this.InitializeStep3, this.InitializeStep4,
                                                    this.InitializeStep5, this.InitializeStep6, this.InitializeStep7, this.InitializeStep8 };
            this.initializeStep = 0;
            this.StateManager = new StateManager();
            this.Initialized = false;
            this.unloadingFlight = false;
            this.LoadingStateString = Strings.LoadingStarting;
        }

        public virtual void PerformPostInitialize()
        {
            this.ApplyApplicationSettings();
            this.GameState = GameState.Playing;
            this.LoadingStateString = null;
            // The flight is recorded for its replay, and watched for its rating, from its start.
            this.ReplayManager = new ReplayManager { Disabled = this.disableReplay };
            this.ReplayManager.StartSession();
            this.FlightAnalyzer = new ATCFlightAnalyzer(this._aircraft, null);
            this.flightStart = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }


        /// <summary>
        /// Joins the chosen session's world with this flight; a lost connection ends it.
        /// </summary>
        public void ConnectToLive()
        {
            this.atcManager = ATCManager.Instance = new ATCManager();
            this.atcManager.Connect();
            this.aircraftManager = AircraftManager.Instance;
            this.aircraftManager.ConnectionQueue = this.atcManager.World;
            this.aircraftManager.ConnectionQueue.PacketReceived += new PacketReceivedEventHandler(this.World_DisconnectionPacketReceived);
        }

        /// <summary>
        /// Handles the disconnect packets sent by the connection queue while a multiplayer session
        /// is live.
        /// </summary>
        private void World_DisconnectionPacketReceived(object sender, DisconnectionPacketReceivedEventArgs e)
        {
            // A timeout sends the user to the lost connection screen and does not touch the
            // aircraft.
            if (e.Packet.DisconnectType == DisconnectTypes.PacketTimeout)
            {
                // The flight ends and the Live menu comes back, telling that the connection is lost.
                MessageBox.Show(Strings.LostConnection, Strings.DisconnectedFromLive);
                PageManager.ResetPage(new MultiplayerMenuPage("Live", PlayMode.Multiplayer));
            }
            else if (e.Packet.DisconnectType == DisconnectTypes.CouldNotElectPilot)
            {
                if (this._aircraft != null)
                {
                    this._aircraft.Used = false;
                    this._aircraft.IsDataLink = true;
                }
            }
        }

        protected void InitializeWeather()
        {
            this.atmosphere = new Atmosphere();
        }

        protected virtual void InitializeAviationData()
        {
        }

        /// <summary>
        /// The groups of cameras the user goes through: outside the aircraft (following it, and
        /// fixed to it), the aircraft's onboard cameras, and its virtual cockpit if it has one.
        /// </summary>
        protected virtual void InitializeCameras()
        {
            this.cameraContainers = new List<CameraContainer> { new CameraContainer(new FollowCamera(), new LockedFollowCamera()), new OnboardCameras() };
            if (this._aircraft.Configuration.HasVirtualCockpit) this.cameraContainers.Add(new CameraContainer(new VirtualCockpitCamera()));
            foreach (var container in this.cameraContainers) container.Create();
        }

        /// <summary>
        /// The earth, with the runway the situation starts on along its heading.
        /// </summary>
        protected virtual void InitializeEarth()
        {
            this.Earth = new Earth(this._currentSituation.StartHeading);
        }

        /// <summary>
        /// Builds the situation's aircraft (its place in the aircraft list) and makes it the one
        /// the user flies.
        /// </summary>
        public virtual void InitializeAircraft()
        {
            if (AircraftManager.Instance == null || AircraftManager.Instance.Aircrafts == null) new AircraftManager().Load();
            var aircraft = new UserAircraft(true);
            aircraft.Create(AircraftManager.Instance.Aircrafts[this._currentSituation.AircraftId], this._physicsEngine, this.atmosphere);
            aircraft.FlightCommands = this.FlightCommands;
            this.Aircraft = aircraft;
            this.AddAircraft(aircraft);
        }

        public void AddAircraft(AircraftBase aircraft)
        {
            if (!this.aircrafts.Contains(aircraft)) this.aircrafts.Add(aircraft);
        }

        /// <summary>
        /// Y is up: gravity pulls along -Y, and the engine steps at a fixed 120 Hz.
        /// </summary>
        protected virtual void InitializePhysics()
        {
            var engine = new BEPUPhysicsEngine();
            engine.TimeStep = 1 / 120f;
            engine.SetGravity(UserAircraft.Gravity);
            this._physicsEngine = engine;
        }

        /// <summary>
        /// The scene's light and haze from the weather; they follow it as each frame is drawn.
        /// </summary>
        protected virtual void InitializeScene()
        {
            this.ShadingData.Update(this.atmosphere);
            this.FogQuality.Update(this.atmosphere, this.ShadingData);
        }

        /// <summary>
        /// Takes the situation for this flight; once the aircraft is built it goes where the
        /// situation starts it, and time and weather follow the situation.
        /// </summary>
        public virtual void SetSituation(Situation situation)
        {
            this.CurrentSituation = situation;
            if (this._aircraft != null) this.LoadSituationData();
        }

        #endregion Bootstrap

        #region Situation Initializers

        public void LoadSituationData()
        {
            var situation = this._currentSituation;
            this.OriginLocation = new Coordinate(situation.StartLatitude, situation.StartLongitude);
            this._aircraft.GroundElevation = this.currentScenery.GetElevation(situation.StartLatitude, situation.StartLongitude);
            this._aircraft.ResetPosition(new Vector3(0, situation.StartAltitude, 0), situation.StartHeading, situation.StartSpeed);
            this._aircraft.State.Position = this._aircraft.Physics.Transform.Translation;
            // The ground laid about the old origin is laid again about the new one.
            this._physicsEngine.Meshes = new List<TerrainMesh>();
            this.RefreshPhysicsTerrainMesh();
            this._aircraft.Systems.AutoStart();
            if (situation.StartAltitude > 0) this._aircraft.GearState = GearState.Up;
            this.RefreshSituationEnvironmentData(true, true, true, true, true);
        }

        protected virtual void PausedChanged(object sender, EventArgs e)
        {
        }

        #endregion Situation Initializers

        #region Refreshers

        /// <summary>
        /// The ground the wheels roll on: a patch 2 km across under the aircraft, at the scenery's
        /// elevations, laid again around it when it comes within 500 m of the edge.
        /// </summary>
        public void RefreshPhysicsTerrainMesh()
        {
            const float Size = 2000;
            var position = this._aircraft.State.Position;
            this._aircraft.GroundElevation = this.GetElevation(position);
            var meshes = this._physicsEngine.Meshes;
            if (meshes.Count > 0)
            {
                var centre = meshes[0].StartPosition + new Vector3(Size / 2, 0, Size / 2);
                if (Math.Abs(position.X - centre.X) < Size / 4 && Math.Abs(position.Z - centre.Z) < Size / 4) return;
            }
            this._physicsEngine.Meshes = new List<TerrainMesh> { new TerrainMesh(9, Size, position, this.GetElevation) };
        }

        /// <summary>
        /// The scenery's ground elevation under a point of the world.
        /// </summary>
        public float GetElevation(Vector3 position)
        {
            var location = this.ToCoordinate(position);
            return this.currentScenery.GetElevation(location.Latitude, location.Longitude);
        }

        public void RefreshSituationEnvironmentData()
        {
            // Refreshes wind, visibility, temperature and time without forcing.
            this.RefreshSituationEnvironmentData(false, true, true, true, true);
        }

        /// <summary>
        /// The situation's flight conditions become the targets the weather moves to (at once when
        /// forced), and its time sets the sun.
        /// </summary>
        public void RefreshSituationEnvironmentData(bool force, bool updateWind, bool updateVisibility, bool updateTemperature, bool updateTime)
        {
            if (this.disableWeatherChanges && !force) return;
            var situation = this._currentSituation;
            var conditions = (FlightConditionsType)situation.FlightConditionsId;
            if (updateWind)
            {
                // Wind from the west; speeds and gusts in m/s, turbulence as a factor.
                this.targetWindDirection = 270;
                this.targetWindVelocity = conditions == FlightConditionsType.Clear ? 0 : conditions == FlightConditionsType.Foggy ? 2 : conditions == FlightConditionsType.Stormy ? 15 : 8;
                this.targetGustVelocity = conditions == FlightConditionsType.Windy ? 5 : conditions == FlightConditionsType.Stormy ? 8 : 0;
                this.targetTurbulence = conditions == FlightConditionsType.Turbulent ? 1 : conditions == FlightConditionsType.Stormy ? 2 : 0;
            }
            if (updateVisibility)
                this.targetVisibility = conditions == FlightConditionsType.Foggy ? 500 : conditions == FlightConditionsType.Stormy ? 3000 : 50000;
            if (updateTemperature)
                this.atmosphere.SetTemperature(conditions == FlightConditionsType.Stormy ? 10 : 15, 0);
            if (updateTime && !this.disableTimeChanges)
            {
                // A negative time is the live UTC time; else noon, sunrise, sunset or night.
                var hours = new[] { 12, 6.5, 18.5, 23 };
                this.Time = situation.TimeId < 0 ? DateTime.UtcNow : DateTime.Today.AddHours(hours[situation.TimeId % hours.Length]);
                this.UpdateSun();
            }
            if (force)
            {
                this.atmosphere.WindDirection = this.targetWindDirection;
                this.atmosphere.WindSpeed = this.targetWindVelocity;
                this.atmosphere.GustSpeed = this.targetGustVelocity;
                this.atmosphere.TurbulenceFactor = this.targetTurbulence;
                this.atmosphere.Visibility = this.targetVisibility;
                this.AtmosphereSettingsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A weather the flight moves toward, as it does to the situation's (a weather report's);
        /// the temperature is set at once.
        /// </summary>
        public void SetWeatherTargets(WeatherState weather)
        {
            this.targetWindDirection = weather.WindDirection;
            this.targetWindVelocity = weather.WindVelocity;
            this.targetGustVelocity = weather.GustVelocity;
            this.targetTurbulence = weather.TurbulenceFactor;
            this.targetVisibility = weather.Visibility;
            this.atmosphere.SetTemperature(weather.Temperature, 0);
        }

        /// <summary>
        /// The sun at the origin for the time of day, the sun over the equator.
        /// </summary>
        private void UpdateSun()
        {
            var latitude = MathHelper.ToRadians((float)this.OriginLocation.Latitude);
            // The live time is UTC: the sun goes by the local solar time, 4 minutes later each degree west.
            double solarHours = this.Time.TimeOfDay.TotalHours + (this.Time.Kind == DateTimeKind.Utc ? this.OriginLocation.Longitude / 15 : 0);
            var hourAngle = MathHelper.ToRadians((float)(solarHours - 12) * 15);
            this.atmosphere.SunZenithAngle = MathHelper.ToDegrees((float)Math.Acos(Math.Cos(latitude) * Math.Cos(hourAngle)));
            this.atmosphere.SunAzimuth = (MathHelper.ToDegrees((float)Math.Atan2(Math.Sin(hourAngle), Math.Cos(hourAngle) * Math.Sin(latitude))) + 180) % 360;
        }

        /// <summary>
        /// Moves the weather toward its targets, a tenth of the way each second.
        /// </summary>
        protected void UpdateAtmosphereSettings()
        {
            float rate = Math.Min(1, this.frameTime * 0.1f);
            var a = this.atmosphere;
            if (a.WindSpeed == this.targetWindVelocity && a.GustSpeed == this.targetGustVelocity && a.TurbulenceFactor == this.targetTurbulence && a.Visibility == this.targetVisibility && a.WindDirection == this.targetWindDirection) return;
            a.WindSpeed = Ease(a.WindSpeed, this.targetWindVelocity, rate);
            a.GustSpeed = Ease(a.GustSpeed, this.targetGustVelocity, rate);
            a.TurbulenceFactor = Ease(a.TurbulenceFactor, this.targetTurbulence, rate);
            a.Visibility = Ease(a.Visibility, this.targetVisibility, rate);
            a.WindDirection = Ease(a.WindDirection, this.targetWindDirection, rate);
            this.AtmosphereSettingsChanged(this, EventArgs.Empty);
        }

        private static float Ease(float value, float target, float rate)
        {
            float next = value + (target - value) * rate;
            return Math.Abs(target - next) < 0.01f ? target : next;
        }

        #endregion Refreshers

        #region Destructor / Cleanup

        /// <summary>
        /// Lets go of the flight's parts and the static instance after the flight is unloaded; the
        /// input system stays for the next flight.
        /// </summary>
        public virtual void Destroy()
        {
            this.aircrafts.Clear();
            this._physicsEngine = null;
            this.atmosphere = null;
            if (instance == this) instance = null;
        }

        #endregion Destructor / Cleanup

        #region Update/Render

        /// <summary>
        /// One simulation step: the aircraft's controls, systems, engines and aerodynamic forces,
        /// the physics step, then the aircraft's state and its landed and crashed events.
        /// </summary>
        protected virtual void UpdatePhysX(float dt)
        {
            this.RefreshPhysicsTerrainMesh();
            this._aircraft.Update(dt);
            this.FlightPlan.Update((GPS)this._aircraft.Systems.GPS);
            this._physicsEngine.Update(dt);
            this._aircraft.UpdateAircraftState(dt);
            var state = this._aircraft.State;
            state.Location = this.ToCoordinate(state.Position);
            state.NearestAirport = this.airportManager.GetNearestAirport(state.Location);
            state.CurrentRunway = state.NearestAirport == null ? null : this.airportManager.GetCurrentRunway(state.NearestAirport, state.Location, state.HeadingTrue);
        }

        /// <summary>
        /// While loading, one loading step a frame. Then each frame: the input, and unless paused
        /// the air and the simulation step.
        /// </summary>
        public virtual void Update(float dt)
        {
            if (!this.initialized)
            {
                if (this.initializeActions == null || this.unloadingFlight) return;
                this.initializeActions[this.initializeStep++]();
                if (this.initializeStep == this.initializeActions.Length)
                {
                    this.Initialized = true;
                    this.PerformPostInitialize();
                }
                return;
            }

            this.frameTime = dt;
            this.UpdateFps();
            if (InputService.Instance != null) InputService.Instance.Update(dt);
            // In a replay the aircraft goes where the recording has it, not where it flies.
            bool replaying = this.replayManager.PlayState == PlayState.Replay;
            if (!this._isPaused && !replaying)
            {
                this.UpdateAtmosphereSettings();
                this.atmosphere.Update(dt);
                this.UpdatePhysX(dt);
                this.FlightAnalyzer.Update(dt);
            }
            if (this.atcManager != null) this.atcManager.Update(dt);
            this.replayManager.Update(dt);
            if (this._currentCamera != null) this._currentCamera.Update(dt);
            this.AfterUpdate(this, new UpdateEventArgs(dt));
            if (InputService.Instance != null) InputService.Instance.UpdateCompleted();
        }

        /// <summary>
        /// Frames counted over each second.
        /// </summary>
        private void UpdateFps()
        {
            this.frames++;
            this.fpsTime += this.frameTime;
            if (this.fpsTime < 1) return;
            this.Fps = this.frames;
            this.frames = 0;
            this.fpsTime -= 1;
        }

        /// <summary>
        /// A point of the world (x east, -z north, y up, in meters from the origin) as latitude,
        /// longitude and altitude, the earth taken as a sphere around the origin.
        /// </summary>
        public Coordinate ToCoordinate(Vector3 position)
        {
            const double EarthRadius = 6371000;
            var origin = this.OriginLocation;
            var latitude = origin.Latitude + MathHelper.ToDegrees((float)(-position.Z / EarthRadius));
            var longitude = origin.Longitude + MathHelper.ToDegrees((float)(position.X / (EarthRadius * Math.Cos(MathHelper.ToRadians((float)origin.Latitude)))));
            return new Coordinate(latitude, longitude) { Altitude = origin.Altitude + position.Y };
        }

        /// <summary>
        /// The point of the world at a place, as ToCoordinate finds it back.
        /// </summary>
        public Vector3 ToPosition(Coordinate location)
        {
            return ToPosition(this.OriginLocation, location);
        }

        /// <summary>
        /// The point of a place in a world whose origin stands at origin.
        /// </summary>
        public static Vector3 ToPosition(Coordinate origin, Coordinate location)
        {
            const double EarthRadius = 6371000;
            var north = MathHelper.ToRadians((float)(location.Latitude - origin.Latitude)) * EarthRadius;
            var east = MathHelper.ToRadians((float)(location.Longitude - origin.Longitude)) * EarthRadius * Math.Cos(MathHelper.ToRadians((float)origin.Latitude));
            return new Vector3((float)east, (float)(location.Altitude - origin.Altitude), -(float)north);
        }

        /// <summary>
        /// The scene through the current camera: the sky and the ground, then the aircraft. Before
        /// the flight is loaded, or without a graphics device, nothing is drawn.
        /// </summary>
        public virtual void Render(float dt)
        {
            if (!this.initialized || this.earth == null || this._currentCamera == null) return;
            this.ShadingData.Update(this.atmosphere);
            this.FogQuality.Update(this.atmosphere, this.ShadingData);
            this.earth.Render(this._currentCamera, this.ShadingData, this.FogQuality, this._aircraft.GroundElevation);
            this.SortAirplanes();
            this.RenderAirplanes();
        }

        #endregion Update/Render

        #region Draw Methods

        /// <summary>
        /// DistanceArray holds each aircraft's distance from the camera, SortedAirplaneIndices the
        /// aircraft nearest first.
        /// </summary>
        private void SortAirplanes()
        {
            int count = this.aircrafts.Count;
            if (this.DistanceArray == null || this.DistanceArray.Length != count)
            {
                this.DistanceArray = new float[count];
                this.SortedAirplaneIndices = new int[count];
            }
            for (int i = 0; i < count; i++)
            {
                this.DistanceArray[i] = Vector3.Distance(this.aircrafts[i].State.Position, this._currentCamera.Position);
                this.SortedAirplaneIndices[i] = i;
            }
            Array.Sort((float[])this.DistanceArray.Clone(), this.SortedAirplaneIndices);
        }

        private void RenderAirplanes()
        {
            foreach (int index in this.SortedAirplaneIndices)
            {
                var aircraft = this.aircrafts[index] as UserAircraft;
                if (aircraft != null) this.earth.RenderAircraft(aircraft, this._currentCamera, this.ShadingData, this.FogQuality);
            }
            if (this.atcManager != null) this.atcManager.Render();
        }

        public void DisplayText(string format, params object[] items)
        {
        }

        private void RenderText()
        {
        }

        #endregion

        #region Camera Methods

        /// <summary>
        /// The next camera of the current group, the first after the last.
        /// </summary>
        public void NextCamera()
        {
            if (this.currentCameraContainer != null) this.SetCurrentCamera(this.currentCameraContainer.NextCamera());
        }

        public void PreviousCamera()
        {
            if (this.currentCameraContainer != null) this.SetCurrentCamera(this.currentCameraContainer.PreviousCamera());
        }

        /// <summary>
        /// The next group that has cameras, the first after the last; it shows the camera it
        /// showed last.
        /// </summary>
        public void NextCameraContainer()
        {
            this.StepCameraContainer(1);
        }

        public void PreviousCameraContainer()
        {
            this.StepCameraContainer(-1);
        }

        private void StepCameraContainer(int step)
        {
            if (this.cameraContainers == null) return;
            int count = this.cameraContainers.Count, index = this.currentCameraContainerIndex;
            for (int i = 0; i < count; i++)
            {
                index = (index + step + count) % count;
                if (this.cameraContainers[index].CurrentCamera == null) continue;
                this.SetCurrentCameraContainer(index);
                return;
            }
        }

        /// <summary>
        /// The group of that type, or the group holding a camera of that type, which it then shows.
        /// </summary>
        public void SetCurrentCameraContainer(Type type)
        {
            if (this.cameraContainers == null) return;
            var container = this.cameraContainers.Find(c => type.IsInstanceOfType(c) || c.Cameras.Exists(type.IsInstanceOfType));
            if (container == null || container.CurrentCamera == null) return;
            if (!type.IsInstanceOfType(container)) container.CurrentCamera = container.Cameras.Find(type.IsInstanceOfType);
            this.SetCurrentCameraContainer(this.cameraContainers.IndexOf(container));
        }

        public void SetCurrentCameraContainer(int index)
        {
            if (this.cameraContainers == null || index < 0 || index >= this.cameraContainers.Count) return;
            this.currentCameraContainerIndex = index;
            this.CurrentCameraContainer = this.cameraContainers[index];
            this.SetCurrentCamera();
        }

        /// <summary>
        /// Shows the camera, in its group; a null camera is the current group's own.
        /// </summary>
        public void SetCurrentCamera(CameraBase camera)
        {
            if (camera == null && this.currentCameraContainer != null) camera = this.currentCameraContainer.CurrentCamera;
            if (camera == null || this.cameraContainers == null) return;
            int index = this.cameraContainers.FindIndex(c => c.Cameras.Contains(camera));
            if (index < 0) return;
            this.currentCameraContainerIndex = index;
            this.CurrentCameraContainer = this.cameraContainers[index];
            this.currentCameraContainer.CurrentCamera = camera;
            this.CurrentCamera = camera;
        }

        /// <summary>
        /// Passes a null camera to the overload.
        /// </summary>
        public void SetCurrentCamera()
        {
            this.SetCurrentCamera(default(CameraBase));
        }

        #endregion

        #region Unload Flight

        /// <summary>
        /// Unloads the flight and lets the simulator go.
        /// </summary>
        internal void EndFlight()
        {
            // The flight goes into the logbook, and its rating is worked out for the rating page.
            if (this.FlightAnalyzer != null && this._aircraft != null)
            {
                var results = this.FlightAnalyzer.Rate();
                LogbookManager.AddEntry(new LogBookEntry
                {
                    Date = this.flightStart, AircraftModel = this._aircraft.DataModel.Name,
                    DepartingAirport = LogBookEntry.PlaceName(this.OriginLocation), DestinationAirport = LogBookEntry.PlaceName(this._aircraft.State.Location),
                    StartLatitude = this.OriginLocation.Latitude, StartLongitude = this.OriginLocation.Longitude,
                    Landings = results.LandingCount, TimeSeconds = Math.Round(results.FlightTime), NightSeconds = Math.Round(this.FlightAnalyzer.NightTime),
                });
                LogbookService.UploadEntries();
                ATCFlightAnalyzer.UploadFlightRating();
            }
            if (this.replayManager != null) this.replayManager.Destroy();
            this.IsPaused = false;
            this.ResetControls();
            this.Uninitialize();
            this.Destroy();
        }

        public void RemoveAircraft(AircraftBase aircraft, bool async)
        {
            this.aircrafts.Remove(aircraft);
        }

        internal void ReloadResources()
        {
        }
        private static void DefaultAtmosphereSettingsChangedHandler(object sender, EventArgs e)
        {
        }

        private static void DefaultPausedHandler(object sender, EventArgs e)
        {
        }

        private static void DefaultAfterUpdateHandler(object sender, UpdateEventArgs e)
        {
        }

        private static void DefaultCameraChangedHandler(object sender, EventArgs e)
        {
        }

        private void InitializeStep1()
        {
            // The stores the flight draws on: purchases, scenery and aviation data.
            this.LoadingStateString = Strings.LoadingDatabases;
            this.InitializePurchaseManager();
            this.InitializeSceneryDatabase();
            this.InitializeAviationDatabase();
        }

        private void InitializeStep2()
        {
            this.LoadingStateString = Strings.LoadingInput;
            this.InitializeInputSystem();
            this.InitializeCommands();
        }

        private void InitializeStep3()
        {
            this.LoadingStateString = Strings.LoadingWeather;
            this.InitializeWeather();
        }

        private void InitializeStep4()
        {
            this.LoadingStateString = Strings.LoadingEarth;
            this.InitializeAviationData();
            this.InitializeEarth();
        }

        private void InitializeStep5()
        {
            this.LoadingStateString = Strings.LoadingPhysics;
            this.InitializePhysics();
        }

        private void InitializeStep6()
        {
            this.LoadingStateString = Strings.LoadingAircraft;
            this.InitializeAircraft();
        }

        private void InitializeStep7()
        {
            this.LoadingStateString = Strings.LoadingScene;
            this.InitializeCameras();
            this.InitializeScene();
        }

        private void InitializeStep8()
        {
            this.LoadingStateString = Strings.LoadingSituation;
            this.SetSituation(this._currentSituation);
        }

        private void OnParkingBrakesCommand(CommandParameter[] parameters)
        {
            // The parking brake holds the brakes on until it is set again.
            if (this._aircraft != null) this._aircraft.IsBraking = !this._aircraft.IsBraking;
        }

        /// <summary>
        /// The button and the key command both move to the next camera through the same method.
        /// </summary>
        private void OnNextCameraCommand(CommandParameter[] parameters)
        {
            this.NextCamera();
        }

        private void OnNextCameraKeyCommand(CommandParameter[] parameters)
        {
            this.NextCamera();
        }

        private void OnPreviousCameraCommand(CommandParameter[] parameters)
        {
            this.PreviousCamera();
        }

        private void OnBrakesCommand(CommandParameter[] parameters)
        {
            // The brakes hold while their key is down; its release lets them go.
            if (this._aircraft != null) this._aircraft.IsBraking = true;
        }

        private void OnFlapsDownCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.FlapsIndex++;
        }

        private void OnFlapsUpCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.FlapsIndex--;
        }

        private void OnFlapsFullDownCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.FlapsIndex = int.MaxValue;
        }

        private void OnFlapsFullUpCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.FlapsIndex = 0;
        }

        private void OnLandingGearCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.GearState = this._aircraft.GearState == GearState.Down ? GearState.Up : GearState.Down;
        }

        private void OnNextCameraContainerCommand(CommandParameter[] parameters)
        {
            this.NextCameraContainer();
        }

        private void OnPreviousCameraContainerCommand(CommandParameter[] parameters)
        {
            this.PreviousCameraContainer();
        }

        private void OnTogglePauseCommand(CommandParameter[] parameters)
        {
            this.IsPaused = !this._isPaused;
        }

        private void OnChangeTimeCommand(CommandParameter[] parameters)
        {
        }

        /// <summary>
        /// Turns and zooms the current camera while a camera key is held (see CameraBase.Adjust).
        /// </summary>
        private void AdjustCamera(float x, float y, float z)
        {
            if (this.currentCameraContainer != null) this.currentCameraContainer.Adjust(x, y, z);
        }

        /// <summary>
        /// The four adjust handlers clamp the stored step to plus or minus 0.002 before applying
        /// it, so a large input moves the container at most 0.002 per call. For example 0.01
        /// becomes 0.002 and -0.5 becomes -0.002.
        /// </summary>
        private void AdjustCamera1()
        {
            // Returns when no container list exists yet; the current container itself is not
            // checked for null.
            if (this.cameraContainers == null) return;
            // The clamped value is written back to _rest, so the next call starts from the clamped
            // step.
            this._rest = MathHelper.Clamp(this._rest, -0.002f, 0.002f);
            // Only the first axis of the container is adjusted; the other two are always zero
            // here.
            this.currentCameraContainer.Adjust(this._rest, 0, 0);
        }

        private void AdjustCamera2()
        {
            if (this.cameraContainers == null) return;
            this._rest = MathHelper.Clamp(this._rest, -0.002f, 0.002f);
            this.currentCameraContainer.Adjust(this._rest, 0, 0);
        }

        private void AdjustCamera3()
        {
            if (this.cameraContainers == null) return;
            this._rest = MathHelper.Clamp(this._rest, -0.002f, 0.002f);
            this.currentCameraContainer.Adjust(this._rest, 0, 0);
        }

        private void AdjustCamera4()
        {
            if (this.cameraContainers == null) return;
            this._rest = MathHelper.Clamp(this._rest, -0.002f, 0.002f);
            this.currentCameraContainer.Adjust(this._rest, 0, 0);
        }

        private void HandleTimeKey(int value, float dt)
        {
        }

        /// <summary>
        /// Filing a flight plan is allowed only while playing, and the game is paused afterwards so
        /// the user can work with the ATC screen.
        /// </summary>
        private void OnFileFlightPlanCommand(CommandParameter[] parameters)
        {
            if (gameState.Equals(GameState.Playing))
            {
                // The null check is on the field, but the call goes through the static ATCManager
                // instance; the two are set separately, so both must be kept in step.
                if (atcManager != null)
                {
                    ATCManager.Instance.FileFlightPlan(false);
                    // Assigned through the property so any logic in its setter also runs.
                    this.GameState = GameState.Paused;
                }
            }
        }

        /// <summary>
        /// The spoilers go from retracted to armed to extended, and back to retracted.
        /// </summary>
        private void OnSpoilersCommand(CommandParameter[] parameters)
        {
            if (this._aircraft == null || this._aircraft.Configuration.SpoilerType == SpoilerType.None) return;
            var state = this._aircraft.State;
            state.SpoilersCommandState = (SpoilerCommandState)(((int)state.SpoilersCommandState + 1) % 3);
        }

        private void OnReverseThrustCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null && this._aircraft.Systems.HasReverseThrust) this._aircraft.State.ReverseThrustState = !this._aircraft.State.ReverseThrustState;
        }

        /// <summary>
        /// The tug starts pushing, or is asked to stop.
        /// </summary>
        private void OnPushbackCommand(CommandParameter[] parameters)
        {
            if (PushbackSystem.PushbackState == PushbackState.Stopped) PushbackSystem.StartPushback();
            else PushbackSystem.RequestPushbackStop();
        }

        private void OnAutopilotToggleCommand(CommandParameter[] parameters)
        {
            if (this._aircraft != null) this._aircraft.Systems.Autopilot.Enabled = !this._aircraft.Systems.Autopilot.Enabled;
        }

        private void OnLightsCommand(LightType light)
        {
            if (this._aircraft != null) this._aircraft.Systems.LightSwitches[(int)light].IsSwitchOn = !this._aircraft.Systems.LightSwitches[(int)light].IsSwitchOn;
        }

        private void OnCommand14(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand1(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand2(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand3(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand4(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand5(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand6(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand7(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand8(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand9(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand10(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand11(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand12(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand13(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand14(CommandParameter[] parameters)
        {
        }

        private static void OnGlobalCommand15(CommandParameter[] parameters)
        {
        }

        /// <summary>
        /// Goes through the static instance, so it must be set before this runs, and the
        /// CurrentCamera setter raises CameraChanged only when the camera actually changes.
        /// </summary>
        private static void SwitchToInternalCamera()
        {
            instance.SetCurrentCameraContainer(typeof(VirtualCockpitCamera));
        }
        #endregion
    }
}
