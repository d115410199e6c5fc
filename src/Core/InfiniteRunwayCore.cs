using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using UIKit;
using Alvatec.Framework;
using Alvatec.Framework.EffectFeature;
using Alvatec.Framework.UI;
using Alvatec.Physics;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.Scenery;
using Alvatec.InfiniteRunway.Scenery.Constants;
using Alvatec.InfiniteRunway.Scenery.Enumerations;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.ATC.Clearances;
using Alvatec.InfiniteRunway.ATC.DataContracts;
using Alvatec.InfiniteRunway.ATC.Utils;
using Alvatec.InfiniteRunway.Networking.DataContracts;
using Alvatec.InfiniteRunway.Networking.Implementation;
using Alvatec.InfiniteRunway.Networking.DataContracts.Constants;
using Alvatec.InfiniteRunway.Networking.DataContracts.Constants.Packets;
using Alvatec.InfiniteRunway.Networking.DataContracts.Constants.Packets.LostContact;
using Alvatec.InfiniteRunway.Networking.UI;
using Alvatec.InfiniteRunway.UI.UserInterface;
using Alvatec.InfiniteRunway.UI.UserInterface.Popups;
using Alvatec.InfiniteRunway.Resources;
using Farseer.Net;
using Farseer.Net.PacketData;
using InfiniteFlight;
using InfiniteFlight.Views;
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
            set
            {
            }
        }

        public int Fps
        {
            set { this._fps = value; }
        }

        public Fog FogQuality {
			get;
		}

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
            set { this.aircrafts = value; }
        }

        /// <summary>
        /// Assigning a new aircraft takes the old one out of the shared aircraft list so it is no
        /// longer counted among the others.
        /// </summary>
        public UserAircraft Aircraft
        {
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
            set { atcManager = value; }
        }

        public IAircraftPhysicsEngine PhysicsEngine
        {
            set { this._physicsEngine = value; }
        }

        public bool ShowDebug
        {
            set { this.showDebug = value; }
        }

        public bool IsPaused
        {
            set
            {
            }
        }

        public List<CameraContainer> CameraContainers
        {
            set { this.cameraContainers = value; }
        }

        public CameraContainer CurrentCameraContainer
        {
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
            set { this.stateManager = value; }
        }

        public Earth Earth
        {
            protected set
            {
                if (this.earth != value) this.earth = value;
            }
        }

        public AviationDataManager AviationDataManager
        {
            set { this.aviationDataManager = value; }
        }

        public Atmosphere Atmosphere
        {
            set { this.atmosphere = value; }
        }

        public static InfiniteRunwayCore Instance
        {
            set { instance = value; }
        }

        public AirportManager AirportManager
        {
            set { airportManager = value; }
        }

        public Alvatec.InfiniteRunway.Coordinate OriginLocation
        {
            set
            {
            }
        }

        public bool Initialized
        {
            set { this.initialized = value; }
        }

        public GameState GameState
        {
            set
            {
                this.gameState = value;
            }
        }

        public Situation CurrentSituation
        {
            set
            {
                this._currentSituation = value;
            }
        }

        public List<Scenery> Sceneries
        {
            set
            {
                this.sceneries = value;
            }
        }

        public Scenery CurrentScenery
        {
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
            set { this.inAppPurchaseManager = value; }
        }

        public ReplayManager ReplayManager
        {
            set { this.replayManager = value; }
        }

        public bool DisableReplay
        {
            set { this.disableReplay = value; }
        }

        public bool DisablePositionReset
        {
            set { this.disablePositionReset = value; }
        }

        public bool DisableWeatherChanges
        {
            set { this.disableWeatherChanges = value; }
        }

        public bool DisableTimeChanges
        {
            set { this.disableTimeChanges = value; }
        }

        public bool DisablePause
        {
            set { this.disablePause = value; }
        }

        public bool DisableSettingsChanges
        {
            set { this.disableSettingsChanges = value; }
        }

        public bool DisableWeightAndBalance
        {
            set { this.disableWeightAndBalance = value; }
        }

        public FlightRatingResults LastFlightRating
        {
            set { this.lastFlightRating = value; }
        }

        #endregion

        #region Constructor

        public InfiniteRunwayCore(nint handle)
        {
        }

        #endregion

        #region Bootstrap

        public void InitializePurchaseManager()
        {
        }

        public void InitializeSceneryDatabase()
        {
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
        }

        public void InitializeAviationDatabase()
        {
        }

        /// <summary>
        /// Puts this simulator's camera handlers on the commands; assigning replaces the handlers
        /// of an earlier flight.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            CommandsManager commands = InputService.Instance.CommandsManager;
            commands.NextCameraCommand.Executing = this.OnNextCameraCommand;
            commands.PreviousCameraCommand.Executing = this.OnPreviousCameraCommand;
        }

        public void Initialize()
        {
        }
        public virtual void PerformPostInitialize()
        {
          
        }


public void ConnectToLive()
        {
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
                // The root view controller is cast directly, so this throws if the key window's
                // root is not an InfininiteFlightView.
                InfininiteFlightView controller = (InfininiteFlightView)UIApplication.SharedApplication.KeyWindow.RootViewController;
                // The current module is stored as the previous one before the switch, so the app
                // can return to it after the lost connection screen.
                InfininiteFlightView.perviousModule = InfininiteFlightView.currenteModule;
                Delegates.UpdateModule(controller, ModuleType.Tools.Other.LostConnection);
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
        }

        protected virtual void InitializeAviationData()
        {
        }

        protected virtual void InitializeCameras()
        {
        }

        protected virtual void InitializeEarth()
        {
        }

        public virtual void InitializeAircraft()
        {
        }

        public void AddAircraft(AircraftBase aircraft)
        {
        }

        protected virtual void InitializePhysics()
        {
        }

        protected virtual void InitializeScene()
        {
        }

        public virtual void SetSituation(Situation situation)
        {
        }

        #endregion Bootstrap

        #region Situation Initializers

        public void LoadSituationData()
        {
        }

        protected virtual void PausedChanged(object sender, EventArgs e)
        {
        }

        #endregion Situation Initializers

        #region Refreshers

        public void RefreshPhysicsTerrainMesh()
        {
        }

        public void RefreshSituationEnvironmentData()
        {
            // Refreshes wind, visibility, temperature and time without forcing.
            this.RefreshSituationEnvironmentData(false, true, true, true, true);
        }

        public void RefreshSituationEnvironmentData(bool force, bool updateWind, bool updateVisibility, bool updateTemperature, bool updateTime)
        {
        }

        protected void UpdateAtmosphereSettings()
        {
        }

        #endregion Refreshers

        #region Destructor / Cleanup

        public virtual void Destroy()
        {
        }

        #endregion Destructor / Cleanup

        #region Update/Render

        protected virtual void UpdatePhysX(float dt)
        {
        }

        public virtual void Update(float dt)
        {
        }

        private void UpdateFps()
        {
        }

        public virtual void Render(float dt)
        {
        }

        #endregion Update/Render

        #region Draw Methods

        private void SortAirplanes()
        {
        }

        private void RenderAirplanes()
        {
        }

        public void DisplayText(string format, params object[] items)
        {
        }

        private void RenderText()
        {
        }

        #endregion

        #region Camera Methods

        public void NextCamera()
        {
        }

        public void PreviousCamera()
        {
        }

        public void NextCameraContainer()
        {
        }

        public void PreviousCameraContainer()
        {
        }

        public void SetCurrentCameraContainer(Type type)
        {
        }

        public void SetCurrentCameraContainer(int index)
        {
        }

        public void SetCurrentCamera(CameraBase camera)
        {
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

        internal void EndFlight()
        {
        }

        public void RemoveAircraft(AircraftBase aircraft, bool async)
        {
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
        }

        private void InitializeStep2()
        {
        }

        private void InitializeStep3()
        {
        }

        private void InitializeStep4()
        {
        }

        private void InitializeStep5()
        {
        }

        private void InitializeStep6()
        {
        }

        private void InitializeStep7()
        {
        }

        private void InitializeStep8()
        {
        }

        private void OnCommand1(CommandParameter[] parameters)
        {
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

        private void OnCommand2(CommandParameter[] parameters)
        {
        }

        private void OnCommand3(CommandParameter[] parameters)
        {
        }

        private void OnCommand4(CommandParameter[] parameters)
        {
        }

        private void OnCommand5(CommandParameter[] parameters)
        {
        }

        private void OnCommand6(CommandParameter[] parameters)
        {
        }

        private void OnCommand7(CommandParameter[] parameters)
        {
        }

        private void OnNextCameraContainerCommand(CommandParameter[] parameters)
        {
            this.NextCameraContainer();
        }

        private void OnPreviousCameraContainerCommand(CommandParameter[] parameters)
        {
            this.PreviousCameraContainer();
        }

        private void OnCommand8(CommandParameter[] parameters)
        {
        }

        private void OnChangeTimeCommand(CommandParameter[] parameters)
        {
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

        private void OnCommand9(CommandParameter[] parameters)
        {
        }

        private void OnCommand10(CommandParameter[] parameters)
        {
        }

        private void OnCommand11(CommandParameter[] parameters)
        {
        }

        private void OnCommand12(CommandParameter[] parameters)
        {
        }

        private void OnCommand13(CommandParameter[] parameters)
        {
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
            instance.CurrentCamera = InternalCamera1.Instance;
        }
        #endregion
    }
}
