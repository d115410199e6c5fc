/*
 * Keeps one remote aircraft's on-screen state in step with the position reports it receives.
 * UpdatePosition pushes each report into a fixed window and stamps the time. Update then moves the
 * entity between lastState and newState, turns it between two orientations and, when reports lag
 * far behind, may swap its model state. LoadAirplane loads the shared target texture, and on the
 * thread pool it runs the label setup and the first-step line. ApplyStateChange applies
 * configuration and part changes. A null airplanePositions makes Dispose, DestroyAirplaneModel and
 * LoadAircraftModel return at once.
 */
namespace Alvatec.InfiniteRunway.ATC
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading.Tasks;
    using Alvatec.InfiniteRunway;
    using Alvatec.InfiniteRunway.Cloud;
    using Alvatec.InfiniteRunway.Core;
    using InfiniteRunway;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public partial class NetworkedAircraft
    {
        private NetworkedAircraftFlightState state = NetworkedAircraftFlightState.Inbound;
        private AircraftDataModel model;
        /// <summary>
        /// Font handle from FontHelper.CreateFont, made again each time LoadAirplaneData runs its
        /// label setup.
        /// </summary>
        protected int airplaneNameFont;
        /// <summary>
        /// Straight-line path used only for the first step: Update reads it while initialStep is
        /// set and interpolationTime is below its length of one second.
        /// </summary>
        private HermiteHack hermite = new HermiteHack();
        private bool initialStep;
        private AirplaneEntity entity;
        /// <summary>
        /// Fixed-length report window with the newest report last; IsDataComplete counts the
        /// aircraft complete only when its length is 20.
        /// </summary>
        private PositionReport[] airplanePositions;
        private AircraftBase aircraft;
        private UserDetails userDetails;
        /// <summary>
        /// Static, so the label and colour setup of every aircraft instance runs one at a time,
        /// including setups started from different thread-pool tasks.
        /// </summary>
        private static object lockingObject = new object();
        /// <summary>
        /// Last HttpClient.CurrentVersion seen; a different version makes LoadAirplane reload the
        /// shared target texture.
        /// </summary>
        private Version newGroundVersion;
        private int aircraftInfoIndex;
        /// <summary>
        /// One texture shared by every instance, loaded lazily by LoadAirplane and loaded again
        /// when it is disposed or has no device.
        /// </summary>
        private static Texture2D airplaneTarget;
        private StringBuilder aircraftInfo;
        private float currentTime;
        private Quaternion startOrientation;
        private Quaternion endOrientation;
        /// <summary>
        /// Frames counted while updateLag is above 1; divided by orientationSteps, it gives the
        /// share of the turn from startOrientation to endOrientation.
        /// </summary>
        private double frameTotalTime;
        /// <summary>
        /// Render time of the latest report, set by UpdatePosition; Update halves its gap to
        /// startTimeStamp to measure lag.
        /// </summary>
        private long currentTimeStamp;
        private Quaternion currentOrientation;
        private long endTimeStamp;
        private long startTimeStamp;
        /// <summary>
        /// State changes not applied yet; Update hands the whole list to the multiplayer menu once
        /// a strip exists, then empties it.
        /// </summary>
        private List<AircraftStateInfo> pendingStateInfo = new List<AircraftStateInfo>();
        private PositionReport lastState;
        private PositionReport newState;
        private double distanceFromUser;
        private double currentVelocityKts;
        private static Color adminColor = new Color(153, 26, 255, 255);
        private static Color moderatorColor = new Color(26, 179, 255, 255);
        private Color currentTextColor;
        private string aircraftInfoString;
        private AirplaneModelState currentModelState;
        /// <summary>
        /// Seconds added up by Update and used directly as the lerp amount, so 1 reaches newState.
        /// Vector3.Lerp does not clamp, so values past 1 carry the line on beyond newState.
        /// </summary>
        private float interpolationTime;
        /// <summary>
        /// A tenth of half the report gap, or 0 under a half gap of 1; below 1 it sets the
        /// orientation blend, above 1 it turns on frame-counted turning and model swapping.
        /// </summary>
        private float updateLag;
        private bool isLagging;
        private double orientationSteps;
        /// <summary>
        /// Set after Update swaps the model, which stops further swaps; the AircraftDataModel
        /// setter clears it when a model with the same ID is set again.
        /// </summary>
        private bool modelReplaced;
        private PositionReport pendingPosition;
        private FlightProgressStrip flightProgressStrip;
        private int positionUpdateCount;
        private TCASState trafficState;
        private float trafficOpacity;
        private bool isAdmin;
        private bool isModerator;
        public NetworkedAircraftFlightState FlightState { private get; set; }
        public AirplaneModelState ModelState { set; private get; }
        public AircraftDataModel AircraftDataModel
        {
            internal get { return this.model; }
            // Only the first model, or one with a different ID, is stored and starts a full
            // LoadAirplane; setting a model with the same ID keeps the old object and only clears
            // modelReplaced, so Update may swap the model again.
            set
            {
                if (this.model == null || this.model.ID != value.ID)
                {
                    this.model = value;
                    this.LoadAirplane();
                }
                else
                    this.modelReplaced = false;
            }
        }
        public string Name { get; private set; }
        public Coordinate Location { get; private set; }
        public float Distance { set; private get; }
        public float Bearing { set; private get; }
        public bool TimedOut { set; private get; }
        public double LastUpdate { set; private get; }
        public Guid ID { set; private get; }
        public bool Disposed { set; private get; }
        public AirplaneEntity Entity { set; private get; }
        public PositionReport CurrentPosition { private get; set; }
        public PositionReport[] AirplanePositions { private get; set; }
        public AircraftBase Aircraft { internal get; set; }

        /// <summary>
        /// Declared async void, so the caller gets control back at the await and cannot wait for
        /// the thread-pool part to end.
        /// </summary>
        public async void LoadAirplane()
        {
            // A new server version reloads a live texture in place through Reload; the check below
            // then makes a new texture only when none is usable.
            if (HttpClient.CurrentVersion != this.newGroundVersion)
            {
                this.newGroundVersion = HttpClient.CurrentVersion;

                if (NetworkedAircraft.airplaneTarget != null && !NetworkedAircraft.airplaneTarget.IsDisposed &&
                    NetworkedAircraft.airplaneTarget.GraphicsDevice != null)
                {
                    NetworkedAircraft.airplaneTarget.Reload(
                        Models.LoadTexture2D(InfiniteRunwayGame.Instance.GraphicsDevice,
                                             "/models/models/mptarget.png", ContentType.Documents));
                }
            }

            if (NetworkedAircraft.airplaneTarget == null || NetworkedAircraft.airplaneTarget.IsDisposed ||
                NetworkedAircraft.airplaneTarget.GraphicsDevice == null)
            {
                NetworkedAircraft.airplaneTarget =
                    Models.LoadTexture2D(InfiniteRunwayGame.Instance.GraphicsDevice,
                                         "/models/models/mptarget.png", ContentType.Documents);
            }

            // LoadAirplaneData and the line setup run on the thread pool. Departed runs the line
            // from lastState to newState, Landed from newState back to lastState; HermiteHack.Init
            // keeps only the two locations and their distance, so the velocities passed have no
            // effect. Other states leave the line as it was.
            await Task.Run(delegate
                   {
                       this.LoadAirplaneData();

                       if (NetworkedAircraftFlightState.Departed == this.FlightState)
                            this.hermite.Init(ref this.lastState.Location, ref this.lastState.Velocity, ref this.newState.Location, ref this.newState.Velocity);
                       else if (NetworkedAircraftFlightState.Landed == this.FlightState)
                            this.hermite.Init(ref this.newState.Location, ref this.lastState.Velocity, ref this.lastState.Location, ref this.newState.Velocity);
                   });
        }

        public UserDetails UserDetails
        {
            get { return this.userDetails; }
        }

        public FlightProgressStrip FlightProgressStrip
        {
            internal get { return this.flightProgressStrip; }
            set { this.flightProgressStrip = value; }
        }

        public void LoadAirplaneData()
        {
            try
            {
                // An unset model state counts as Normal.
                this.currentModelState = this.model.ModelState.HasValue
                               ? this.model.ModelState.Value
                               : AirplaneModelState.Normal;

                lock (NetworkedAircraft.lockingObject)
                {
                    // Runs the label and colour setup on first load, after a disconnect, or with
                    // no strip.
                    if (this.airplanePositions == null || this.flightProgressStrip == null || !this.flightProgressStrip.IsConnected)
                    {
                        if (this.flightProgressStrip != null)
                            this.flightProgressStrip.IsConnected = true;
                        this.airplaneNameFont = FontHelper.CreateFont("Arial", 12);
                        NetworkedAircraft.UpdateTrafficLabelLimit();
                        this.currentTextColor = MultiplayerPage.APTrafficSettings.HideTrafficNames ? Color.Transparent : Color.White;
                        // With TCAS operational, a Bank of 4 gives the pink-red label and 3 gives
                        // orange; other values keep white, or transparent when traffic names are
                        // hidden.
                        if (this.trafficState == TCASState.Operational)
                        {
                            switch (this.model.Bank)
                            {
                                case 4:
                                    this.currentTextColor = new Color(255, 27, 108, 255);
                                    break;
                                case 3:
                                    this.currentTextColor = Color.Orange;
                                    break;
                            }
                        }
                        // Builds the label once, then clears the builder; e.g. Name "A320" with
                        // TCAS operational and Bank 3 gives "A320 TCAS: 3", and without TCAS "A320
                        // " with a trailing space.
                        this.aircraftInfo = new StringBuilder(18);
                        this.aircraftInfoString =
                            this.aircraftInfo.AppendFormat("{0} {1}", this.model.Name, this.trafficState == TCASState.Operational ? string.Format("TCAS: {0}", this.model.Bank) : "")
                                .ToString();
                        this.aircraftInfo.Clear();
                        if (!string.IsNullOrEmpty(this.Name) && this.flightProgressStrip != null)
                            this.flightProgressStrip.Name = this.Name.ToUpper();
                    }
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Needs airplanePositions set. The count stops at 4. Entries shift one place towards the
        /// front, dropping the oldest; e.g. with 20 slots, slot 0 is lost, slots 1 to 19 move down
        /// and the new report lands in slot 19.
        /// </summary>
        internal void UpdatePosition(PositionReport airplanePosition)
        {
            if (this.positionUpdateCount != 4)
                ++this.positionUpdateCount;
            this.currentTimeStamp = ArRenderer.Instance.CurrentTime;
            for (int i = 0; i < this.airplanePositions.Length - 1; ++i)
                this.airplanePositions[i] = this.airplanePositions[i + 1];
            this.airplanePositions[this.airplanePositions.Length - 1] = airplanePosition;
        }

        /// <summary>
        /// Only the length of the vector is kept, in the vector's own units; e.g. (3, 4, 0) stores
        /// 5.
        /// </summary>
        public Vector3 CurrentVelocity
        {
            set
            {
                this.currentVelocityKts = value.Length();
            }
        }

        /// <summary>
        /// Uses updateLag from the previous frame before it is worked out again: isLagging is
        /// cleared once that lag went over 1, and set when the half gap is over 5 while that lag
        /// was at most 1.
        /// </summary>
        public void Update(float dt)
        {
            double halfGap = (this.currentTimeStamp - this.startTimeStamp) / 2.0;
            if (this.updateLag > 1.0)
                this.isLagging = false;
            if (halfGap > 5.0 && this.updateLag <= 1.0)
                this.isLagging = true;
            // Gaps under 1 give zero lag; otherwise lag is a tenth of halfGap, e.g. halfGap = 15 gives
            // 1.5.
            this.updateLag = halfGap >= 1.0 ? (float)(halfGap / 10.0) : 0.0f;
            this.interpolationTime += dt;
            Vector3 position = Vector3.Lerp(this.lastState.Location, this.newState.Location, interpolationTime);
            Vector3 velocity = Vector3.Lerp(this.lastState.Velocity, this.newState.Velocity, interpolationTime);
            // The first-step line takes priority over the lerped position until one second has
            // gone by.
            if (this.initialStep && this.interpolationTime < this.hermite.length)
            {
                Vector4 hermitePoint = this.hermite.Interpolate(this.interpolationTime);
                this.entity.LocalPosition = new Vector3(hermitePoint.X, hermitePoint.Y, hermitePoint.Z);
            }
            else
                this.entity.LocalPosition = position;
            this.entity.Velocity = velocity;
            // With lag under 1 the orientation sits 1 - lag of the way from start to end; e.g. lag
            // 0.3 gives 0.7, and zero lag gives endOrientation.
            if (this.updateLag < 1.0)
            {
                double slerpAmount = 1.0 - this.updateLag;
                this.currentOrientation = Quaternion.Slerp(this.startOrientation, this.endOrientation, (float)slerpAmount);
                this.entity.LocalRotation = this.currentOrientation;
            }
            // The list is cleared even when the session is not a GameMultiplayerMenu, so those
            // changes are dropped.
            if (this.pendingStateInfo.Count > 0 && this.flightProgressStrip != null)
            {
                GameMultiplayerMenu instance = NetworkedSession.Instance as GameMultiplayerMenu;
                if (instance != null)
                    instance.HandleAircraftStateChange(this.flightProgressStrip, this.pendingStateInfo.ToArray());
                this.pendingStateInfo.Clear();
            }
            // What follows runs only when lag is above 1, which means a half gap above 10.
            if (this.updateLag <= 1.0)
                return;
            ++this.frameTotalTime;
            // Steps are the update interval divided by 15; e.g. 1000 ms gives about 66.7, so after
            // 33 lagging frames the turn is about half done.
            this.orientationSteps = HttpClient.AirplaneUpdateIntervalMilliseconds / 15.0;
            this.currentOrientation = Quaternion.Slerp(this.startOrientation, this.endOrientation, (float)(this.frameTotalTime / this.orientationSteps));
            this.entity.LocalRotation = this.currentOrientation;
            if (this.airplanePositions == null)
                return;
            AirplaneModelState? modelState = this.model.ModelState;
            // A model swap is tried only for a Normal or unset model state that has not been
            // replaced already.
            if ((modelState.HasValue && modelState.Value != AirplaneModelState.Normal) || this.modelReplaced)
                return;
            // A shared counter hands each lagging aircraft the next entry of
            // MultiplayerSettings.Models; e.g. with three entries the counter values 0 and 1 give
            // entries 0 and 1, and once it reaches 2 every aircraft is set to Normal, so the last
            // entry is never used here.
            int modelIndex = MultiplayerPage.CurrentTrafficModelCount;
            if (modelIndex < MultiplayerSettings.Models.Length - 1)
            {
                MultiplayerPage.CurrentTrafficModelCount = modelIndex + 1;
                this.currentModelState = MultiplayerSettings.Models[modelIndex];
                this.DestroyAirplaneModel();
                this.modelReplaced = true;
                this.model.ModelState = this.currentModelState;
            }
            else
            {
                this.currentModelState = AirplaneModelState.Normal;
                this.model.ModelState = AirplaneModelState.Normal;
            }
        }

        /// <summary>
        /// Destroys the model first, then drops the window, so a second call returns at once. It
        /// also resets FlightState to Inbound, releases the part model, and removes the strip from
        /// ATCManager's connected list when a manager exists.
        /// </summary>
        internal void Dispose()
        {
            if (this.airplanePositions == null)
                return;
            this.DestroyAirplaneModel();
            ArRenderer.Instance.NeedToDisposeAirplane(this.ID);
            for (int index = 0; index < this.airplanePositions.Length; ++index)
                this.airplanePositions[index] = null;
            this.airplanePositions = null;
            this.FlightState = NetworkedAircraftFlightState.Inbound;
            this.model = null;
            if (this.aircraft != null)
            {
                this.aircraft.Dispose();
                this.aircraft = null;
            }
            if (this.flightProgressStrip == null)
                return;
            ATCManager instance = ATCManager.Instance;
            if (instance != null)
                instance.ConnectedHuman.Remove(this.flightProgressStrip);
            this.flightProgressStrip = null;
        }

        /// <summary>
        /// Empties the window's entries but keeps the array, so the aircraft still counts as live;
        /// then it takes the airplane out of the renderer's table and asks the renderer to dispose
        /// it by ID.
        /// </summary>
        public void DestroyAirplaneModel()
        {
            if (this.airplanePositions == null)
                return;
            for (int index = 0; index < this.airplanePositions.Length; ++index)
                this.airplanePositions[index] = null;
            if (ArRenderer.Instance.Airplanes.ContainsKey(this.ID))
                ArRenderer.Instance.Airplanes.Remove(this.ID);
            ArRenderer.Instance.NeedToDisposeAirplane(this.ID);
        }

        public bool IsDataComplete
        {
            get
            {
                // Also needs the model's ID in the model cache; a window of 20 slots counts even
                // when those slots hold null.
                if (this.airplanePositions != null && this.airplanePositions.Length == 20)
                    return HttpClient.Instance.AircraftModelCache.ContainsKey(this.model.ID);
                return false;
            }
        }

        internal void ApplyStateChange(AircraftStateInfo[] aircraftStateInfo)
        {
            foreach (AircraftStateInfo stateInfo in aircraftStateInfo)
                this.ApplyStateChange(stateInfo);
        }

        /// <summary>
        /// item.Value is unboxed by type: a string for 3, a bool for 2, a byte for 1 and a float
        /// for every other type; any other boxed type throws InvalidCastException.
        /// </summary>
        private void ApplyStateChange(AircraftStateInfo item)
        {
            switch (item.Type)
            {
                case 3:
                    // Type 3 leaves the pending list only when applied or when there is no part
                    // model; an unknown configuration name keeps it there.
                    if (this.aircraft == null)
                    {
                        this.pendingStateInfo.Remove(item);
                        break;
                    }
                    AirportConfiguration airportConfiguration =
                        this.aircraft.AirportConfigurations.GetAirportConfiguration((string)item.Value);
                    if (airportConfiguration != null)
                    {
                        this.aircraft.AirportConfigurations.CurrentConfigurationID = airportConfiguration.ID;
                        this.pendingStateInfo.Remove(item);
                    }
                    break;
                case 2:
                    // Type 2 is dropped when it can never apply: no airport ID, part model,
                    // configurations or parts.
                    if (string.IsNullOrEmpty(item.AirportID) || this.aircraft == null)
                    {
                        this.pendingStateInfo.Remove(item);
                        break;
                    }
                    if (this.aircraft.AirportConfigurations == null || this.aircraft.Parts == null)
                    {
                        this.pendingStateInfo.Remove(item);
                        break;
                    }
                    ConfigurationCollection airportConfigurations = this.aircraft.AirportConfigurations;
                    if (airportConfigurations != null)
                    {
                        // An airport ID with no configuration has no parts, so nothing changes.
                        AirportPartStateCollection activeParts = airportConfigurations.GetAirportConfiguration(
                                                                   item.AirportID)?.Parts;
                        if (activeParts != null && this.aircraft.Parts != null)
                        {
                            WingPartModel wingPartModel = this.aircraft.Parts.GetPart("APInboardFlap");
                            if (wingPartModel != null)
                            {
                                // Each flap part takes the bool as its active flag with animation
                                // speed 0, and the configuration's relative part becomes
                                // "turbofan" or "EngPod" when the bool is true and "invisible"
                                // when it is false.
                                wingPartModel.PartState.Active = (bool)item.Value;
                                wingPartModel.PartState.AnimationSpeed = 0.0f;
                                if (item.Value as bool? == true)
                                    activeParts.SetRelativePart(airportConfigurations.BaseID, "turbofan");
                                else
                                    activeParts.SetRelativePart(airportConfigurations.BaseID, "invisible");
                            }
                            WingPartModel part = this.aircraft.Parts.GetPart("APMiddleFlaps");
                            if (part != null)
                            {
                                part.PartState.Active = (bool)item.Value;
                                part.PartState.AnimationSpeed = 0.0f;
                                if (item.Value as bool? == true)
                                    activeParts.SetRelativePart(airportConfigurations.BaseID, "EngPod");
                                else
                                    activeParts.SetRelativePart(airportConfigurations.BaseID, "invisible");
                            }
                            this.pendingStateInfo.Remove(item);
                            break;
                        }
                        // A configuration without parts leaves the item pending.
                        break;
                    }
                    break;
                case 1:
                    this.ApplyStateChange((AircraftStateType)item.Type, (byte)item.Value);
                    break;
                default:
                    this.ApplyStateChange((AircraftStateType)item.Type, (float)item.Value);
                    break;
            }
        }

        public int RenderIndex { private get; set; }

        public TCASState TrafficState
        {
            set { this.trafficState = value; }
        }

        public float DistanceFromUser
        {
            set { this.distanceFromUser = value; }
        }

        public bool IsAdmin
        {
            set { this.isAdmin = value; }
        }

        public bool IsModerator
        {
            set { this.isModerator = value; }
        }

        private void ResetTransientModelState()
        {
            // Reads the data model's state, not currentModelState: PowerUp and InTrouble drop back
            // to Normal; PowerDown, Normal and an unset state leave it as it was.
            AirplaneModelState? modelState = this.model.ModelState;
            if (!modelState.HasValue)
                return;
            if (modelState.GetValueOrDefault() == AirplaneModelState.PowerUp)
                this.currentModelState = AirplaneModelState.Normal;
            if (modelState.GetValueOrDefault() == AirplaneModelState.InTrouble)
                this.currentModelState = AirplaneModelState.Normal;
        }

        /// <summary>
        /// Label settings 0 to 3 map to 7, 15, 30 and -1; -1 is also the value used when
        /// NoTrafficLabelLimit is set, and any other setting leaves the limit unchanged.
        /// </summary>
        private static void UpdateTrafficLabelLimit()
        {
            if (!GameState.Instance.Multiplayer.NoTrafficLabelLimit)
            {
                switch (MultiplayerPage.APTrafficSettings.LabelSetting)
                {
                    case 0:
                        GameState.Instance.Multiplayer.TrafficLabelLimit = 7;
                        break;
                    case 1:
                        GameState.Instance.Multiplayer.TrafficLabelLimit = 15;
                        break;
                    case 2:
                        GameState.Instance.Multiplayer.TrafficLabelLimit = 30;
                        break;
                    case 3:
                        GameState.Instance.Multiplayer.TrafficLabelLimit = -1;
                        break;
                }
            }
            else
                GameState.Instance.Multiplayer.TrafficLabelLimit = -1;
        }

        private void LoadAircraftModel()
        {
            // A waiting pending position is dropped and allows the model to be swapped again.
            if (this.pendingPosition != null)
            {
                this.pendingPosition = null;
                this.modelReplaced = false;
            }
            if (this.airplanePositions == null)
                return;
            this.aircraft = AircraftRepository.Instance.Load(this.model.PartsFilePath, true,
                                                              AircraftSkin.Instance.TexturesDirectory, false);
            if (this.aircraft != null)
            {
                this.aircraft.ExteriorLightPrepass = false;
                this.aircraft.LightPrepass = false;
                this.aircraft.InteriorLightPrepass = false;
                this.aircraft.Animation = false;
                this.aircraft.Init(this.initialStep && this.FlightState != NetworkedAircraftFlightState.Landed);
                this.aircraft.DisableHeadMotion();
                this.entity.Model = this.aircraft.Model;
                // Fade length is the update interval times 0.002; e.g. 1000 gives 2.
                this.aircraft.AirportConfigurations.FadeDuration =
                    HttpClient.AirplaneUpdateIntervalMilliseconds * 0.002;
                // On the first step the parts are moved on by one full update interval.
                if (this.initialStep)
                    this.aircraft.UpdateState(HttpClient.AirplaneUpdateIntervalMilliseconds, false);
                // InstanceSuffix must parse as an integer, or int.Parse throws; suffixes above 5
                // pick the slower power animations.
                int instanceSuffix = int.Parse(this.aircraft.InstanceSuffix);
                switch (this.currentModelState)
                {
                    case AirplaneModelState.Normal:
                        // Normal turns only a Default part model into PoweredUp; any other state
                        // is kept.
                        if (aircraft.AircraftModelState != AircraftModelState.Default)
                            return;
                        aircraft.AircraftModelState = AircraftModelState.PoweredUp;
                        break;
                    case AirplaneModelState.InTrouble:
                        this.aircraft.AircraftModelState = AircraftModelState.EngFire;
                        break;
                    case AirplaneModelState.PowerUp:
                        if (instanceSuffix > 5)
                            this.aircraft.AircraftModelState = AircraftModelState.PowerUp;
                        else
                            this.aircraft.AircraftModelState = AircraftModelState.PowerUpFast;
                        // TempState holds the state the power animation ends in.
                        this.aircraft.TempState = AircraftModelState.PoweredUp;
                        break;
                    case AirplaneModelState.PowerDown:
                        if (instanceSuffix > 5)
                            this.aircraft.AircraftModelState = AircraftModelState.PowerDown;
                        else
                            this.aircraft.AircraftModelState = AircraftModelState.PowerDownFast;
                        this.aircraft.TempState = AircraftModelState.PoweredDown;
                        break;
                }
            }
            else
            {
                // When the load fails, transient states are reset and the load is tried once
                // more, only when the reset changed the state.
                AirplaneModelState modelState = this.currentModelState;
                // The retry recurses at most once: after one reset the state is Normal or
                // unchanged, so a second failure compares equal and stops.
                this.ResetTransientModelState();
                if (this.currentModelState != modelState)
                    this.LoadAircraftModel();
            }
        }
    }
}
