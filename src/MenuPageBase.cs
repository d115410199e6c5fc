/*
 * Sets up a flight before it starts. On each arrival the situation is loaded from the shared
 * setting, or from the game's current situation, and shown on the aircraft, location, time and
 * weather buttons. The location and weather buttons change it in place and save it at once. OK
 * checks that the chosen aircraft is owned, saves the situation and opens the loading page for the
 * play mode. In Live mode, UpdateLiveModeStatus runs every frame and picks a top status panel from
 * the service state, locking OK when Live cannot be used.
 */
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Diagnostics;
using Alvatec.InfiniteRunway.Cloud;


namespace Alvatec.InfiniteRunway
{
    public class MenuPageBase : PageBase
    {
        Button aircraftButton;
        Button locationButton;
        Button timeButton;
        Button weatherButton;
        Button serverButton;
        Button okButton;
        /// <summary>
        /// The situation being edited. It is replaced on every OnNavigatedTo, and
        /// InitializeSituation copies it to Situation.
        /// </summary>
        Situation currentSituation;
        Button backButton;
        Grid connectedGrid;
        Grid subscriptionExpiredGrid;
        Grid disconnectedGrid;
        Grid connectingGrid;
        TextBlock subscriptionExpiredTextBlock;
        Button signinButton;
        ATCJobBoardControl flightStatusControl;
        PlayMode playMode;
        /// <summary>
        /// Set once, by the constructor; it decides which panels exist and what OK starts.
        /// </summary>
        public PlayMode PlayMode
        {
            set
            {
                playMode = value;
            }
        }

        /// <summary>
        /// The situation set up here, as the flight will start from it.
        /// </summary>
        public Situation Situation { get; set; }

        /// <summary>
        /// The name the situation of this menu is kept under: the menu's file.
        /// </summary>
        string SituationPersistencyString;

        /// <summary>
        /// Read from the setting each time, so AppendLocationButton's write is seen at once.
        /// </summary>
        int LocationId { get { return LocalSettings.Instance.RecomendedLocationId; } }

        static System.Collections.Generic.List<SituationStartLocation> startLocations;

        /// <summary>
        /// The places a flight can start from, numbered as LocationId counts them: the runway ends
        /// of the scenery pack that comes with the program.
        /// </summary>
        static System.Collections.Generic.List<SituationStartLocation> StartLocations
        {
            get
            {
                if (startLocations == null)
                {
                    // Loaded once per process: the first scenery of the database is initialised
                    // and its start locations are kept, and later menus reuse the list.
                    var scenery = Scenery.LoadDatabase()[0];
                    scenery.Initialize();
                    startLocations = new AirportManager(scenery).StartLocations;
                }
                return startLocations;
            }
        }

        /// <summary>
        /// The chosen aircraft, when it can be flown: it is owned (free or bought).
        /// </summary>
        AircraftDataModel DimensionsWrapper
        {
            get
            {
                // A missing situation, or an id at or past the end of the aircraft list, gives
                // null; so does an aircraft that is not purchased.
                AircraftDataModel aircraft = currentSituation == null || currentSituation.AircraftId >= DynamicList.Aircraft.Count ? null : DynamicList.Aircraft[currentSituation.AircraftId];
                return aircraft != null && aircraft.IsPurchased ? aircraft : null;
            }
        }

        /// <summary>
        /// The chosen aircraft's definition, when it is loaded.
        /// </summary>
        object ContentObject { get { return DimensionsWrapper == null ? null : DimensionsWrapper.Configuration; } }

        void ReportError(Exception exception)
        {
            // A null exception means the aircraft check failed.
            MessageBox.Show(exception == null ? Strings.AircraftNotAvailable : exception.Message, Strings.UnableToStartFlight);
        }

        /// <summary>
        /// The menu of one play mode: the aircraft, time and weather buttons show the situation and
        /// open the pages that change it, OK starts the flight, Back returns home. In Live mode the
        /// top shows the sign-in and subscription state.
        /// </summary>
        public MenuPageBase(string file, PlayMode playMode)
        {
            // The name under which OK and Fly save the situation.
            SituationPersistencyString = file;
            // Set before the controls are built, because the Live parts below depend on it.
            PlayMode = playMode;

            aircraftButton = new Button();
            locationButton = new Button();
            timeButton = new Button();
            weatherButton = new Button();
            var weightButton = new Button(Strings.WeightAndBalance, false);
            var helpButton = new Button("?", false);
            okButton = new Button(Strings.OK, true);
            backButton = new Button(Strings.Back, false);
            aircraftButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new AircraftPage());
            locationButton.ButtonClicked += AppendLocationButton;
            timeButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new TimePage());
            weatherButton.ButtonClicked += AppendWeatherButton;
            weightButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new WeightAndBalancePage { Situation = currentSituation });
            helpButton.ButtonClicked += HelpMenuItem_Click;
            okButton.ButtonClicked += okButton_ButtonClicked;
            backButton.ButtonClicked += backButton_ButtonClicked;

            // Rows: 140 px at the top for the status panels, a star row in the middle for the
            // setup, and 100 px at the bottom for Back and OK.
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(140f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            var setupGrid = new Grid();
            // A 600 px middle column for the setup buttons, centred by two equal star columns;
            // help sits in column 2 and the Live server button in column 0.
            setupGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(600f, 0f), new ColumnDefinition(0f, 1f, true) });
            foreach (Button button in new[] { aircraftButton, locationButton, timeButton, weatherButton, weightButton })
            {
                button.Margin = new Margin(0, 8);
                // One 76 px row per button in array order: aircraft, location, time, weather,
                // weight.
                setupGrid.RowDefinitions.Add(new RowDefinition(76f, 0f));
                setupGrid.AddChild(1, setupGrid.RowDefinitions.Count - 1, button);
            }
            helpButton.Margin = new Margin(16, 16);
            helpButton.Width = 60;
            helpButton.HorizontalAlignment = HorizontalAlignment.Left;
            setupGrid.AddChild(2, 0, helpButton);
            // Only Live has servers to pick from.
            if (playMode == PlayMode.Multiplayer)
            {
                // Live: the servers' page, where the session is chosen and the account signed out.
                serverButton = new Button(Strings.Servers, false) { Margin = new Margin(16, 8) };
                serverButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new LiveStatusPage());
                setupGrid.AddChild(0, 0, serverButton);
            }
            var bottomGrid = new Grid();
            bottomGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            bottomGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            backButton.Margin = new Margin(40, 20);
            okButton.Margin = new Margin(40, 20);
            bottomGrid.AddChild(0, 0, backButton);
            bottomGrid.AddChild(1, 0, okButton);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            mainGrid.AddChild(0, 1, setupGrid);
            mainGrid.AddChild(0, 2, bottomGrid);

            if (playMode == PlayMode.Multiplayer)
            {
                // The status panels exist only in Live; other modes leave them null, and
                // UpdateLiveModeStatus returns before reaching them.
                connectedGrid = StatusGrid(Strings.ConnectedToLive);
                disconnectedGrid = StatusGrid(Strings.DisconnectedFromLive);
                connectingGrid = StatusGrid(Strings.SigningIn);
            }
            // Runs after the status panels exist, so it can hide them.
            InitializeLiveControls();
        }

        /// <summary>
        /// A panel of the top of the Live menu that shows one line of state.
        /// </summary>
        Grid StatusGrid(string text)
        {
            var grid = new Grid();
            grid.AddChild(new TextBlock { Text = text, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center });
            // Added straight to mainGrid's children, with no row or column given.
            mainGrid.Children.Add(grid);
            return grid;
        }

        /// <summary>
        /// OK can start a flight only when there are aircraft to fly.
        /// </summary>
        void RefreshButtons()
        {
            // In Live, UpdateLiveModeStatus overwrites this on each frame unless the user is
            // signed out.
            okButton.IsEnabled = DynamicList.Aircraft.Count > 0;
        }

        #region Process Call
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            // The same key finds this menu's help item in HelpMenuItem_Click.
            Abacus.ReportEvent("DataWindowMenu", true);
            
            RefreshButtons();

            // Made before the try, so a situation that fails to deserialise leaves a blank
            // Situation.
            currentSituation = new Situation();
            try
            {
                var currentSituationString = LocalSettings.Instance.SharedSituation;
                // With no shared setting, the game's current situation is used.
                currentSituation = currentSituationString == null ? InfiniteRunwayGame.Instance.Situation : Newtonsoft.Json.JsonConvert.DeserializeObject<Situation>(currentSituationString);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            
            // Runs even after a failure, so the buttons always show the situation in hand.
            InitializeSituation();
        }

        #region Button Methods
        void okButton_ButtonClicked(object sender, EventArgs e)
        {
            // Checks that the aircraft is owned before anything is saved.
            if (DimensionsWrapper == null)
            {
                ReportError(null);
                return;
            }

            // Both modes save the situation and file name before loading, and Live also keeps the
            // location number; any other play mode does nothing.
            switch (playMode)
            {
                case PlayMode.SinglePlayer: //if solo persist situation and start game
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    // Saved as the shared situation, which OnNavigatedTo reads back on the next
                    // visit.
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();
                    
                    PageManager.SetNextPage(new LoadingPage(PlayMode.SinglePlayer, Situation));
                    
                    break;
                case PlayMode.Multiplayer: //if live persist situation and start game
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();
                    LocalSettings.Instance.RecomendedLocationId = LocationId;
                    PageManager.SetNextPage(new LoadingPage(PlayMode.Multiplayer, Situation));
                    break;
            }
        }

        /// <summary>
        /// Solo needs the aircraft definition loaded and starts again from the saved state through
        /// LoadAppState; Live opens the loading page with the situation alone.
        /// </summary>
        void Fly()
        {
            switch (playMode)
            {
                case PlayMode.SinglePlayer: //if solo read content & situation, display error if missing, persist situation and start game
                    if (ContentObject == null)
                    {
                        InfiniteRunwayGame.Instance.DisplayTemporaryMessage(Strings.missingContent);
                        return;
                    }

                    Situation situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = situation.Serialize();

                    InfiniteRunwayGame.Instance.LoadAppState(SituationPersistencyString);
                    break;
                case PlayMode.Multiplayer:
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();

                    PageManager.SetNextPage(new LoadingPage(Situation));
                    break;
            }
        }

        void InitializeLiveControls()
        {
            // Each panel is hidden only if it exists.
            if (connectingGrid!=null)
                connectingGrid.IsVisible = false;

            if (connectedGrid!=null)
                connectedGrid.IsVisible = false;

            if (subscriptionExpiredGrid!=null)
                subscriptionExpiredGrid.IsVisible = false;

            if (disconnectedGrid!=null)
                disconnectedGrid.IsVisible = false;

            if (playMode == PlayMode.Multiplayer)
            {
                // Live only: the panel that says why Live is locked, with a sign-in button under
                // the message.
                subscriptionExpiredTextBlock = new TextBlock { Font = UIResources.NormalFont, Width = 760, Foreground = new Color(0x66, 0x6D, 0x74), TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
                subscriptionExpiredTextBlock.Text = Strings.Get("$Lng_InFli_ain_ins");

                subscriptionExpiredGrid = new Grid();
                // Rows of 30, 60 and 30 px: the message in row 1, the button in row 2, and row 0
                // empty.
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                signinButton = new Button("Sign In", true);
                subscriptionExpiredGrid.SetRow(subscriptionExpiredTextBlock, 1);
                subscriptionExpiredGrid.SetRow(signinButton, 2);
                subscriptionExpiredGrid.Children.Add(subscriptionExpiredTextBlock);
                subscriptionExpiredGrid.Children.Add(signinButton);
                signinButton.ButtonClicked += signinButton_ButtonClicked;
                mainGrid.Children.Add(subscriptionExpiredGrid);
                
                // The job board appears only when ATC is enabled in the settings;
                // UpdateLiveModeStatus sets its mode.
                if (LocalSettings.Instance.ATCEnabled)
                {
                    flightStatusControl = new ATCJobBoardControl(true);
                    mainGrid.Children.Add(flightStatusControl);
                }
            }

            // Sets the first panel before the first frame.
            UpdateLiveModeStatus();
        }

        void signinButton_ButtonClicked(object sender, EventArgs e)
        {
            PageManager.SetNextPage(new ConnectionPage());
        }

        void backButton_ButtonClicked(object sender, EventArgs e)
        {
            // Back resets to a new home page.
            PageManager.ResetPage(new IntroPage());
        }
        #endregion

        void InitializeSituation()
        {
            // load location
            if (locationButton != null)
            {
                // Needs an exact latitude and longitude match; without one the button shows the
                // coordinates to four decimals, such as 12.3456, -7.5000.
                var location = StartLocations.Find(l => l.Latitude == currentSituation.StartLatitude && l.Longitude == currentSituation.StartLongitude);
                locationButton.Text = location != null ? location.ToString() : String.Format("{0:0.0000}, {1:0.0000}", currentSituation.StartLatitude, currentSituation.StartLongitude);
            }

            // load time
            if (timeButton != null)
                timeButton.Text = currentSituation.TimeId < 0 ? Strings.NLiveUTC : Strings.NCustomLocal;   

            // load flight conditions
            var flightId = currentSituation.FlightConditionsId;
            // The conditions id is shown by its FlightConditionsType name.
            if (weatherButton != null)
                weatherButton.Text = Enum.GetName(typeof(FlightConditionsType), flightId);

            // load aircraft
            var aircraft = DynamicList.Aircraft[currentSituation.AircraftId];
            if (aircraftButton != null)
                aircraftButton.Text = String.Format("{0} - {1}", aircraft.Configuration.Make, aircraft.Name);

            // Situation follows every edit, so OK and other readers see what the buttons show.
            Situation = currentSituation;
        }
        #endregion
        #region Updates
        public override void Update(float dt)
        {
            base.Update(dt);

            // The Live status is worked out again every frame.
            UpdateLiveModeStatus();
        }

        private void UpdateLiveModeStatus()
        {
            if (playMode != PlayMode.Multiplayer)
                return;

            bool handled = false;
            // Checked first, so maintenance takes precedence over sign-in and subscription state.
            if (InfiniteFlightCloudService.Instance.IsServerDownForMaintenance)
            {
                // The service is down or needs a newer program: Live stays locked and says why.
                connectedGrid.IsVisible = false;
                disconnectedGrid.IsVisible = false;
                connectingGrid.IsVisible = false;
                subscriptionExpiredGrid.IsVisible = true;
                // The service's own status message becomes the panel text.
                subscriptionExpiredTextBlock.Text = InfiniteFlightCloudService.Settings.WebserviceStatus.Message;
                okButton.IsEnabled = false;
            }
            else if (InfiniteFlightCloudService.UserState !=null && InfiniteFlightCloudService.UserState.IsAuthenticated == true)
            {
                // A missing purchase status counts as 0 and is compared with Subscribed.
                if (InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0) != (int)SubscriptionStatus.Subscribed)
                {
                    connectedGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                    connectingGrid.IsVisible = false;
                    subscriptionExpiredGrid.IsVisible = true;
                    subscriptionExpiredTextBlock.Text = Strings.SubscriptionExpired;
                    okButton.IsEnabled = false;
                }
                else
                {
                    connectedGrid.IsVisible = true;
                    if (flightStatusControl != null)
                    {
                        // Maps the current session's job state to the board: Unavailable to
                        // disabled, Available to inbound, Running to tracking; any other state
                        // leaves the mode as it was.
                        switch (InfiniteFlightCloudService.CurrentSession.JobState)
                        {
                            case JobState.Unavailable:
                                flightStatusControl.DisplayMode = AtcDisplayMode.Disabled;
                                break;
                            case JobState.Available:
                                flightStatusControl.DisplayMode = AtcDisplayMode.Inbound;
                                break;
                            case JobState.Running:
                                flightStatusControl.DisplayMode = AtcDisplayMode.Tracking;
                                break;
                        }
                    }

                    UpdateButtonText();
                    // While the user is signed in and subscribed, OK follows the aircraft check.
                    okButton.IsEnabled = DimensionsWrapper == null ? false : true;
                    subscriptionExpiredGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                    connectingGrid.IsVisible = false;
                }
            }
            else
            {
                // When signed out, the signing-in panel shows while authentication runs; otherwise
                // the locked panel shows the unable-to-connect text. OK is left as it was in both
                // cases.
                if (AuthenticationManager.IsAuthenticating)
                {
                    connectingGrid.IsVisible = true;
                    subscriptionExpiredGrid.IsVisible = false;
                    connectedGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                }
                else
                {
                    connectingGrid.IsVisible = false;
                    subscriptionExpiredGrid.IsVisible = true;
                    subscriptionExpiredTextBlock.Text = Strings.UnableConnectLIVE;
                    connectedGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                }
            }
        }

        void UpdateButtonText()
        {
            if (playMode != PlayMode.Multiplayer)
                return;

            if (InfiniteFlightCloudService.UserState.IsAuthenticated)
                subscriptionExpiredTextBlock.Text = LocalSettings.Instance.ATCEnabled ? "Unable to find flight status. Please sign in again later to get your flight status." : " ";
            else
                subscriptionExpiredTextBlock.Text = "$Lng_NotConnectedtoIF_Login";
        }
        #endregion
        #region Events
        static void InfiniteFlightCloudService_AuthenticationCompleted(object sender, EventArgs e)
        {
        }

        static void Today_ApplicationWindowActivated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tap moves the situation on to the next flight conditions, back to the first after
        /// the last, and keeps it.
        /// </summary>
        void AppendWeatherButton(object sender, EventArgs e)
        {
            // Weather ids cycle from 0 to count - 1, so with four condition types 3 goes back to
            // 0. Enum.GetName in InitializeSituation gives a name only for ids that are enum
            // values.
            currentSituation.FlightConditionsId = (currentSituation.FlightConditionsId + 1) % Enum.GetValues(typeof(FlightConditionsType)).Length;
            // Saved at once, so the change is kept even if the user leaves without OK.
            LocalSettings.Instance.SharedSituation = currentSituation.Serialize();
            InitializeSituation();
        }

        /// <summary>
        /// The next runway of the pack becomes the situation's start, on the ground, and the
        /// location number is kept.
        /// </summary>
        void AppendLocationButton(object sender, EventArgs e)
        {
            // The stored number moves first and LocationId then reads it back: with 3 start
            // locations, 2 becomes 0, the first runway end.
            LocalSettings.Instance.RecomendedLocationId = (LocationId + 1) % StartLocations.Count;
            var location = StartLocations[LocationId];
            currentSituation.StartLatitude = location.Latitude;
            currentSituation.StartLongitude = location.Longitude;
            currentSituation.StartHeading = location.Heading;
            // Altitude and speed 0 start the flight on the ground.
            currentSituation.StartAltitude = 0;
            currentSituation.StartSpeed = 0;
            LocalSettings.Instance.SharedSituation = currentSituation.Serialize();
            InitializeSituation();
        }

        /// <summary>
        /// Shows the help of the setup menu next to the button tapped.
        /// </summary>
        void HelpMenuItem_Click(object sender, EventArgs e)
        {
            // Looks up the help item named with the menu's own event key.
            HelpItem item = HelpManager.HelpItems.Find(i => i.ItemName == "DataWindowMenu");
            // Without a matching help item the tap does nothing; sender is the tapped control,
            // which the message box is placed next to.
            if (item != null)
                new HelpMessageBox().ShowMessage(item, (UIControl)sender);
        }

        static void BackButton_ButtonClicked(object sender, EventArgs e)
        {
        }

        static void OkToClose(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
