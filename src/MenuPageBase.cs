using Alvatec.InfiniteRunway.Mob;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;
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
        public PlayMode PlayMode
        {
            set
            {
            }
        }
        
        public MenuPageBase(string file, PlayMode playMode)
        {
        }

        #region Process Call
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            Abacus.ReportEvent("DataWindowMenu", true);
            
            RefreshButtons();

            currentSituation = new Situation();
            try
            {
                var currentSituationString = LocalSettings.Instance.SharedSituation;
                currentSituation = currentSituationString == null ? MainGame.Instance.Situation : Newtonsoft.Json.JsonConvert.DeserializeObject<Situation>(currentSituationString);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            
            InitializeSituation();
        }

        #region Button Methods
        void okButton_ButtonClicked(object sender, EventArgs e)
        {
            if (DimensionsWrapper == null)
            {
                ReportError(null);
                return;
            }

            switch (playMode)
            {
                case PlayMode.Solo: //if solo persist situation and start game
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();
                    
                    PageManager.SetNextPage(new LoadingPage(PlayMode.Solo, Situation));
                    
                    break;
                case PlayMode.Live: //if live persist situation and start game
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();
                    LocalSettings.Instance.RecomendedLocationId = LocationId;
                    PageManager.SetNextPage(new LoadingPage(PlayMode.Live, Situation));
                    break;
            }
        }

        void Fly()
        {
            switch (playMode)
            {
                case PlayMode.Solo: //if solo read content & situation, display error if missing, persist situation and start game
                    if (ContentObject == null)
                    {
                        MainGame.Instance.DisplayTemporaryMessage(Strings.missingContent);
                        return;
                    }

                    Situation situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = situation.Serialize();

                    MainGame.Instance.LoadAppState(SituationPersistencyString);
                    break;
                case PlayMode.Live:
                    Situation = currentSituation;
                    LocalSettings.Instance.SituationPersistencyString = SituationPersistencyString;
                    LocalSettings.Instance.SharedSituation = Situation.Serialize();

                    PageManager.SetNextPage(new LoadingPage(Situation));
                    break;
            }
        }

        void InitializeLiveControls()
        {
            if (connectingGrid!=null)
                connectingGrid.IsVisible = false;

            if (connectedGrid!=null)
                connectedGrid.IsVisible = false;

            if (subscriptionExpiredGrid!=null)
                subscriptionExpiredGrid.IsVisible = false;

            if (disconnectedGrid!=null)
                disconnectedGrid.IsVisible = false;

            if (playMode == PlayMode.Live)
            {
                subscriptionExpiredTextBlock = new TextBlock(MainGame.Instance.Effect.GraphicsDevice, Fonts.StandardFonts.FourteenPoint, 760, new Color(0x66, 0x6D, 0x74), HorizontalAlignment.Center, VerticalAlignment.Center);
                subscriptionExpiredTextBlock.ParseText("$Lng_InFli_ain_ins");

                subscriptionExpiredGrid = new Grid();
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
                subscriptionExpiredGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
                signinButton = new Button("Sign In", true);
                subscriptionExpiredGrid.SetRow(subscriptionExpiredTextBlock, 1);
                subscriptionExpiredGrid.SetRow(signinButton, 3);
                subscriptionExpiredGrid.Children.Add(subscriptionExpiredTextBlock);
                subscriptionExpiredGrid.Children.Add(signinButton);
                signinButton.ButtonClicked = signinButton_ButtonClicked;
                mainGrid.Children.Add(subscriptionExpiredGrid);
                
                if (LocalSettings.Instance.ATCEnabled)
                {
                    flightStatusControl = new ATCJobBoardControl(true);
                    mainGrid.Children.Add(flightStatusControl);
                }
            }

            UpdateLiveModeStatus();
        }

        void signinButton_ButtonClicked(object sender, EventArgs e)
        {
            PageManager.SetNextPage(new ConnectionPage());
        }

        void backButton_ButtonClicked(object sender, EventArgs e)
        {
            PageManager.ResetPage(new MainPage());
        }
        #endregion

        void InitializeSituation()
        {
            // load time
            if (timeButton != null)
                timeButton.Text = currentSituation.TimeId < 0 ? Strings.NLiveUTC : Strings.NCustomLocal;   

            // load flight conditions
            var flightId = currentSituation.FlightConditionsId;
            if (weatherButton != null)
                weatherButton.Text = Enum.GetName(typeof(FlightConditionsType), flightId);

            // load aircraft
            var aircraft = DynamicList.Aircraft[currentSituation.AircraftId];
            if (aircraftButton != null)
                aircraftButton.Text = String.Format("{0} - {1}", aircraft.AircraftManufacturer, aircraft.AircraftName);

            Situation = currentSituation;
        }
        #endregion
        #region Updates
        public override void Udpate(float dt)
        {
            base.Udpate(dt);

            UpdateLiveModeStatus();
        }

        private void UpdateLiveModeStatus()
        {
            if (playMode != PlayMode.Live)
                return;

            bool handled = false;
            if (InfiniteFlightCloudService.UserState !=null && InfiniteFlightCloudService.UserState.IsAuthenticated == true)
            {
                if (InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0) != (int)SubscriptionStatus.Subscribed)
                {
                    connectedGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                    connectingGrid.IsVisible = false;
                    subscriptionExpiredGrid.IsVisible = true;
                    subscriptionExpiredTextBlock.Text = Strings.UnableConnectLIVE;
                    okButton.IsEnabled = false;
                }
                else
                {
                    connectedGrid.IsVisible = true;
                    if (flightStatusControl != null)
                    {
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
                    okButton.IsEnabled = DimensionsWrapper == null ? false : true;
                    subscriptionExpiredGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                    connectingGrid.IsVisible = false;
                }
            }
            else
            {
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
                    subscriptionExpiredTextBlock.Text = Strings.SubscriptionExpired;
                    connectedGrid.IsVisible = false;
                    disconnectedGrid.IsVisible = false;
                }
            }
        }

        void UpdateButtonText()
        {
            if (playMode != PlayMode.Live)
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

        void AppendWeatherButton(object sender, EventArgs e)
        {
        }

        void HelpMenuItem_Click(object sender, EventArgs e)
        {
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
