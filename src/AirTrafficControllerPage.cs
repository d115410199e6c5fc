/*
 * Builds and drives the controller screen. In airport interaction mode, Initialize builds an
 * incoming-flights log beside a tab control whose tab shows a tower view with a camera jog,
 * subscribes to ATCManager's messages and adds a control for the controller's own frequency.
 * tunedFrequencies and atcEntityControls grow in pairs, so a frequency's index also finds its
 * control. Received messages go to the matching control or to the log. Update keeps bounds and
 * camera-mode flags current and drives NetworkedSession each frame; Dispose clears the lists and
 * ends the session.
 */
namespace Alvatec.InfiniteRunway
{
    using System;
    using System.Collections.Generic;
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.ATC;
    using Alvatec.InfiniteRunway.Audio;
    using Alvatec.InfiniteRunway.Cloud;
    using Alvatec.InfiniteRunway.Core.Utils;
    using Alvatec.InfiniteRunway.Timers;
    using Alvatec.InfiniteRunway.UI;
    using InfiniteRunway;
    using InfiniteRunway.ATC;

    internal class AirTrafficControllerPage : Grid
    {
        private TabControl atcTabControl;
        /// <summary>
        /// Created only in airport mode; elsewhere it stays null, and TuneToFrequencies checks for
        /// that.
        /// </summary>
        private WorldEntity entity;
        private NetworkedATCWorld world;
        private List<Frequency> tunedFrequencies;
        private Grid towerViewGrid;
        /// <summary>
        /// Parallel to tunedFrequencies and may hold null for a frequency of an unrecognised entity
        /// type.
        /// </summary>
        private List<ATCEntityControlBase> atcEntityControls;
        private UIControl layoutRoot;
        private ATCIncomingFlightsControl incomingFlightsControl;
        private ATCJobBoardControl atcStatusControl;
        private JogControl cameraJog;
        /// <summary>
        /// True while the camera is in ground view; selection changes then leave the follow target
        /// alone.
        /// </summary>
        private bool disableSelectionChangeUpdates;
        /// <summary>
        /// Lets the timeout popup show once until Dispose clears it.
        /// </summary>
        private bool timeoutWarningShown;

        public AirTrafficControllerPage()
        {
            this.ColumnDefinitions = new List<ColumnDefinition> { new ColumnDefinition(0.0f, 1f, true) };
            this.RowDefinitions = new List<RowDefinition> { new RowDefinition(0.0f, 1f) };

            this.layoutRoot = new Grid();
            this.layoutRoot.Margin = new Margin(100, 100);
            this.AddChild(0, 0, this.layoutRoot);
            this.DisableSmartScaling = true;
            this.ScalingType = ScalingType.Fill;
        }

        /// <summary>
        /// The session draws the world for the entity, then a black rectangle at alpha 100 of 255
        /// dims the whole screen, and the child controls are drawn last, on top.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            if (NetworkedSession.Instance != null)
                NetworkedSession.Instance.Render(this.entity);
            context.DrawRectangle(new Microsoft.Xna.Framework.Rectangle(0, 0, UiDevice.Instance.ScreenWidth,
                                                                        UiDevice.Instance.ScreenHeight),
                                  new Microsoft.Xna.Framework.Color(0, 0, 0, 100));
            base.Render(context);
        }

        /// <summary>
        /// Fits layoutRoot to the screen inside its margins; e.g. a 1280 by 720 screen with margins
        /// of 100 on each side gives (100, 100, 1080, 520).
        /// </summary>
        private void RefreshBounds()
        {
            this.layoutRoot.Bounds = new Microsoft.Xna.Framework.Rectangle(this.layoutRoot.Margin.Left,
                                                                           this.layoutRoot.Margin.Top,
                                                                           UiDevice.Instance.ScreenWidth -
                                                                           (this.layoutRoot.Margin.Left +
                                                                            this.layoutRoot.Margin.Right),
                                                                           UiDevice.Instance.ScreenHeight -
                                                                           (this.layoutRoot.Margin.Top +
                                                                            this.layoutRoot.Margin.Bottom));
        }

        public void Initialize()
        {
            this.cameraJog = new JogControl();
            SimpleAudioSource.Instance.PlayEffect(this.IsVisible ? "pop" : "0");

            // The whole controller layout, message wiring and own-frequency control exist only in
            // airport interaction mode; elsewhere only the camera jog and the disconnect action
            // are set.
            if (NetworkedSession.Instance is IGamePage &&
                (NetworkedSession.Instance as IGamePage).CurrentInteractionMode ==
                GameInteractionModeType.Airport)
            {
                this.entity = new WorldEntity();
                Grid controllerGrid = new Grid();
                controllerGrid.HorizontalAlignment = HorizontalAlignment.Center;

                controllerGrid.ColumnDefinitions = new List<ColumnDefinition>
                {
                    new ColumnDefinition(80.0f, 0.8f),
                    new ColumnDefinition(80.0f, 0.2f)
                };
                controllerGrid.RowDefinitions = new List<RowDefinition> { new RowDefinition(0.0f, 1f) };

                this.incomingFlightsControl = new ATCIncomingFlightsControl();
                this.incomingFlightsControl.FontFamily = "Arial";
                this.incomingFlightsControl.FontSize = 12;
                controllerGrid.AddChild(0, 0, this.incomingFlightsControl);

                Grid towerTabGrid = new Grid();
                towerTabGrid.ColumnDefinitions = new List<ColumnDefinition> { new ColumnDefinition(0.0f, 0.85f) };
                towerTabGrid.RowDefinitions = new List<RowDefinition>
                {
                    new RowDefinition(80f, 0.05f),
                    new RowDefinition(80f, 0.05f),
                    new RowDefinition(80f, 0.05f),
                    new RowDefinition(.1f, .1f),
                    new RowDefinition(75f, 85f),
                    new RowDefinition(.05f, 0.05f)
                };

                this.atcTabControl = new TabControl();

                var tabTower = new TabItem();
                tabTower.Text = "Tower";

                this.atcStatusControl = new ATCJobBoardControl();

                // The tab control, status bar and job board fill the first three rows of
                // towerTabGrid.
                towerTabGrid.AddChild(0, 0, this.atcTabControl);
                towerTabGrid.AddChild(0, 1, new ATCStatusBarControl());
                towerTabGrid.AddChild(0, 2, this.atcStatusControl);

                // This content is replaced by the tower view further down, so towerTabGrid ends up
                // without a parent.
                tabTower.Control = towerTabGrid;

                // layoutRoot, where AddControlledEntity puts each frequency control, goes into the
                // second column of controllerGrid.
                controllerGrid.AddChild(1, 0, this.layoutRoot);
                base.AddChild(controllerGrid);
                this.cameraJog.Margin = new Margin(100, 0, 110, 30);
                this.towerViewGrid = new Grid();
                this.towerViewGrid.ColumnDefinitions = new List<ColumnDefinition> { new ColumnDefinition(0.0f, 1f) };
                this.towerViewGrid.RowDefinitions = new List<RowDefinition> { new RowDefinition(0.0f, 1f) };
                // Tapping the tower view goes back to the first tab, which also shows layoutRoot
                // again through the tab-changed handler.
                this.towerViewGrid.Tapped += this.towerViewGrid_Tapped;

                this.towerViewGrid.AddChild(0, 0, this.cameraJog);
                tabTower.Control = this.towerViewGrid;
                // Added once its content is the tower view: towerTabGrid holds the tab control itself.
                this.atcTabControl.AddTab(tabTower);
                this.atcTabControl.SelectedTabChanged += this.atcTabControl_SelectedTabChanged;

                this.atcStatusControl.SelectedItemChanged += this.atcStatusControl_SelectedItemChanged;
                this.InitializeCameraButton();

                // The controller works the frequency of the facility he took, and hears the world.
                this.tunedFrequencies = new List<Frequency>();
                this.atcEntityControls = new List<ATCEntityControlBase>();
                ATCManager.Instance.MessageReceived += this.World_MessageReceived;
                ATCManager.Instance.MessageSent += this.World_MessageSent;
                WorldEntity self = ATCManager.Instance.Entity;
                // FrequencyID, Latitude and Longitude must hold values, since Nullable.Value
                // throws when they are empty.
                this.AddControlledEntity(new Frequency { ID = self.FrequencyID.Value, Name = self.CallSign, Airport = self.Airport },
                                         new Coordinate(self.Latitude.Value, self.Longitude.Value));
            }

            // Set whatever the interaction mode.
            Settings.DisconnectAction = DisconnectOptionsType.ShowATCMenu;
        }

        /// <summary>
        /// Used both by the job board and by every frequency control. A selected strip for another
        /// user's aircraft sets a follow target with fixed offsets; the user's own aircraft, or no
        /// selection, resets the camera. The user ID must parse as a Guid.
        /// </summary>
        private void atcStatusControl_SelectedItemChanged(object sender, EventArgs e)
        {
            if (!this.disableSelectionChangeUpdates)
            {
                if (FlightProgressStrip.SelectedAircraft != null)
                {
                    NetworkedAircraft entity =
                        (NetworkedAircraft) NetworkedSession.Instance.TrafficCache.GetAircraftFromFlightProgressStrip(
                            FlightProgressStrip.SelectedAircraft);

                    if (Guid.Parse(entity.Aircraft.IFCUserCredential.UserID) != SessionUser.Current.UserID)
                        this.entity.SetFollowTarget(ref entity, 1000, 100, -2500, 7.0f, -30f);
                    else
                        this.entity.Reset();
                }
                else
                    this.entity.Reset();
            }
        }

        /// <summary>
        /// Clears the jog and fills it with four items, then subscribes to its changes.
        /// </summary>
        private void InitializeCameraButton()
        {
            this.cameraJog.ClearItems();
            this.cameraJog.AddItem("tc");
            this.cameraJog.AddItem("tf");
            this.cameraJog.AddItem("tz");
            this.cameraJog.AddItem("tp");

            this.cameraJog.ItemChanged += this.cameraJog_ItemChanged;
        }

        /// <summary>
        /// Acts only on status code 2000 with a strip found; it sets the entity type from the
        /// frequency when it differs and clears a non-empty sub name.
        /// </summary>
        private void World_ATCFrequencyTuningConfirmationReceived(object sender, ATCFrequencyTuningConfirmationEventArgs e)
        {
            FlightProgressStrip flightProgressStrip =
                HttpClient.Instance.Traffic.TrafficCollection.FindAircraft(
                    e.GetAircraft()).FlightProgressStrip;

            if (e.StatusCode == 2000 && flightProgressStrip != null)
            {
                ATCEntityType entityType = ACARSStringHelper.GetEntityType(e.Frequency);

                if (flightProgressStrip.Entity.Type != entityType)
                    flightProgressStrip.Entity.Type = entityType;

                if (flightProgressStrip.Entity.SubName != string.Empty)
                    flightProgressStrip.Entity.SubName = string.Empty;
            }
        }

        private void atcTabControl_SelectedTabChanged(object sender, EventArgs e)
        {
            // layoutRoot is shown only on the first tab.
            this.layoutRoot.Visibility = this.atcTabControl.SelectedTabIndex == 0;
            SimpleAudioSource.Instance.PlayEffect("112");
        }

        private void towerViewGrid_Tapped(object sender, EventArgs e)
        {
            this.atcTabControl.SelectedTabIndex = 0;
        }

        private void World_ConnectionEstablished(object sender, EventArgs e)
        {
            this.incomingFlightsControl.AddMessage(Strings.Get("PencilKitATCIncomingFlightsMessageConnectionEstablished"));
            this.TuneToFrequencies();
        }

        /// <summary>
        /// Gives the entity the airport name of the user's own strip when that strip has an entity,
        /// and a new array of tuned frequencies, one empty slot per control; e.g. one control gives
        /// an array holding a single null.
        /// </summary>
        private void TuneToFrequencies()
        {
            FlightProgressStrip strip =
                HttpClient.Instance.Traffic.TrafficCollection.FindFlightStrip(HttpClient.Instance.ACARSSession.Callsign);

            // Outside the airport mode there are no entity and no controls to tune; a strip with
            // no entity leaves the airport name as it was.
            if (strip != null && this.entity != null)
            {
                if (strip.Entity != null)
                    this.entity.CurrentAirportName = strip.Entity.Name;
                this.entity.TunedFreqs = new string[this.atcEntityControls.Count];
            }
        }

        /// <summary>
        /// FNO gets a radio tuner, APP an approach control, TWR and GND a tower control, CTR a
        /// center control; any other type adds null to atcEntityControls anyway, so both lists keep
        /// the same indexes.
        /// </summary>
        private void AddControlledEntity(Frequency frequency, Coordinate location)
        {
            ATCEntityControlBase item = null;

            ATCEntityType entityType = frequency.ID.GetEntityType();

            if (entityType == ATCEntityType.FNO)
                item = new ATCRadioTunerControl();
            else if (entityType == ATCEntityType.APP)
                item = new ATCApproachControl();
            else if ((entityType == ATCEntityType.TWR) || (entityType == ATCEntityType.GND))
                item = new ATCTowerControl();
            else if (entityType == ATCEntityType.CTR)
                item = new ATCCenterControl();

            this.atcEntityControls.Add(item);
            this.tunedFrequencies.Add(frequency);
            // Only a real control is wired to the selection handler and added to layoutRoot.
            if (item != null)
            {
                item.Frequency = frequency;
                item.SelectedItemChanged += this.atcStatusControl_SelectedItemChanged;
                ((Grid)this.layoutRoot).AddChild(item);
            }
        }

        public override void Dispose()
        {
            // The base disposes every child first and sets disposed, so the session teardown below
            // runs on each call.
            base.Dispose();
            this.TuneToFrequencies();
            if (this.tunedFrequencies != null)
                this.tunedFrequencies.Clear();
            this.tunedFrequencies = null;
            this.atcEntityControls = null;
            this.incomingFlightsControl = null;

            if (this.disposed)
            {
                this.timeoutWarningShown = false;
                // A handler already set for errored messages is kept.
                if (ConnectionSettings.ShowErroredMessage == null)
                    ConnectionSettings.ShowErroredMessage = NetworkedSession.ShowErroredMessage;

                NetworkedSession.Instance.Dispose();

                NetworkedSession.Instance = null;
                Settings.DisconnectAction = DisconnectOptionsType.ReloadPage;
            }
        }

        /// <summary>
        /// The call sign is the credential name when ExternalWaitingDelivery is set, and the user
        /// name otherwise.
        /// </summary>
        private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
        {
            e.Message.CallSign = ConnectionSettings.ExternalWaitingDelivery ? HttpClient.Instance.Credentials.CredentialName : SessionUser.Current.UserName;
            this.incomingFlightsControl.AddMessage(e.Message);
        }

        private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
        {
            // A message for a frequency that is not in tunedFrequencies, so its index is -1,
            // reaches no control and no log.
            if (e.Message.FrequencyID.HasValue)
            {
                int index = this.tunedFrequencies.FindIndex(f => { return f.ID == e.Message.FrequencyID; });

                // Indexes from tunedFrequencies are used on atcEntityControls; the two lists are
                // always added to in pairs. A frequency of an unrecognised entity type has no
                // control: its message goes to the log of the incoming flights.
                if (index != -1 && this.tunedFrequencies.Count > index && this.atcEntityControls[index] != null)
                    this.atcEntityControls[index].AddMessage(e.Message);
                else if (index != -1)
                    this.incomingFlightsControl.AddMessage(e.Message);
            }
            else
                this.incomingFlightsControl.AddMessage(e.Message);
        }

        public void LogMessage(MessageBase msg)
        {
            this.incomingFlightsControl.AddMessage(msg);
        }

        /// <summary>
        /// A hidden page only updates its base; a visible page refreshes its bounds and, with a
        /// session, updates it twice each frame, once with the time step and once with the entity.
        /// </summary>
        public override void Update(float p)
        {
            if (!this.IsVisible)
            {
                base.Update(p);
            }
            else
            {
                this.RefreshBounds();

                if (NetworkedSession.Instance != null)
                {
                    // These controls exist only in airport mode, hence the same check as in
                    // Initialize.
                    if (NetworkedSession.Instance is IGamePage && (NetworkedSession.Instance as IGamePage).CurrentInteractionMode == GameInteractionModeType.Airport)
                    {
                        this.incomingFlightsControl.Scale = 0.9f;
                        this.atcTabControl.Scale = 0.9f;
                        this.atcStatusControl.Scale = 0.9f;
                        this.disableSelectionChangeUpdates =
                            NetworkedSession.Instance.CurrentCameraMode == CameraMode.GroundView;
                        FlightProgressStrip.GroundViewMode = NetworkedSession.Instance.CurrentCameraMode ==
                                                                       CameraMode.GroundView;
                        this.atcStatusControl.DisableMyPlaneSelection =
                            NetworkedSession.Instance.CurrentCameraMode == CameraMode.Follow;
                    }

                    if (!this.timeoutWarningShown)
                    {
                        // Shown once when the time since the last message reaches GetTimeout()
                        // plus 300000, and never for a server connection.
                        if (Stopwatch.GetTimeout() + 300000.0 <= NetworkedSession.Instance.Game.MessageRouter.TimeSinceLastMessage && ConnectionSettings.ConnectionType != Alvatec.InfiniteRunway.ConnectionType.Server)
                        {
                            this.timeoutWarningShown = true;
                            new ATCTimeoutWarningPopup().Show();
                        }
                    }

                    NetworkedSession.Instance.Update(p);
                    NetworkedSession.Instance.Update(this.entity);
                }

                base.Update(p);
            }
        }

        private void cameraButton_Clicked(object sender, EventArgs e)
        {
            SimpleAudioSource.Instance.PlayEffect("79");
            // Any mode other than ATC switches to ATC; ATC switches to Follow.
            NetworkedSession.Instance.CurrentCameraMode = NetworkedSession.Instance.CurrentCameraMode != CameraMode.ATC ? CameraMode.ATC : CameraMode.Follow;
        }

        /// <summary>
        /// Sets the same camera-mode flags as Update, so they change at once rather than on the
        /// next frame.
        /// </summary>
        private void cameraJog_ItemChanged(object sender, JogControlItemChangedEventArgs e)
        {
            this.disableSelectionChangeUpdates = NetworkedSession.Instance.CurrentCameraMode == CameraMode.GroundView;
            FlightProgressStrip.GroundViewMode = NetworkedSession.Instance.CurrentCameraMode == CameraMode.GroundView;
            this.atcStatusControl.DisableMyPlaneSelection = NetworkedSession.Instance.CurrentCameraMode == CameraMode.Follow;
        }

        private void SwitchToATCCamera()
        {
            SimpleAudioSource.Instance.PlayEffect("79");
            NetworkedSession.Instance.CurrentCameraMode = CameraMode.ATC;
        }
    }
}
