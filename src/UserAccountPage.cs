/*
 * Shows the signed-in user's account, or the provider buttons when signed out. The constructor
 * builds both panels in the middle cell, and UpdateControls shows one, filling name, call sign and
 * subscription from the service's cached user and settings. When signed in, LoadAccount reloads
 * the user, fetches details and grade levels, computes the grade and stores the stats on the
 * service before refreshing. An authentication event reloads the account, and Update shows the
 * panels again whenever the sign-in state no longer matches what is shown.
 */
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Newtonsoft.Json.Linq;

namespace Alvatec.InfiniteRunway
{
    public class UserAccountPage : PageBase
    {
        TextBlock displayNameTextBlock;
        Button facebookConnectButton;
        Button googleConnectButton;
        Button logoutButton;
        Grid disconnectedGrid;
        Grid connectedGrid;
        TextBlock authenticationTextBlock;
        TextBlock totalTimeTextBlock;
        Grid connectingGrid;
        TabControl mainTabControl;
        Button signinButton;
        TextBlock reputationTextBlock;
        TextBlock standingTextBlock;
        TextBlock callSignTextBlock;
        /// <summary>
        /// True when the saved purchase status is not Subscribed; UpdateControls sets it.
        /// </summary>
        bool noActiveSubscription;
        TextBlock upgradeSubscriptionTextBlock;
        GradeControl gradeControl;
        TextBlock subscriptionInfoText;

        #region Constructor
        /// <summary>
        /// The signed-in account (name, call sign, standing, subscription, grades and LOGOUT), or
        /// the ways to sign in; the account is read from the service each time the page is made.
        /// </summary>
        public UserAccountPage()
        {
            // The controls come first, because the grid code below and UpdateControls use them.
            SetupTabControl();
            // Removed again in OnNavigatedFrom.
            InfiniteFlightCloudService.Instance.AuthenticationCompleted += CloudService_AuthenticationCompleted;
            // A 700 px middle column between two equal star columns.
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(700f, 0f), new ColumnDefinition(0f, 1f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(56f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            // Spans all three columns of the 56 px top row.
            mainGrid.AddChild(0, 0, 3, 1, new UserStatusControl());
            mainGrid.AddChild(1, 1, connectedGrid);
            mainGrid.AddChild(1, 1, disconnectedGrid);
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(250, 20) };
            backButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new IntroPage());
            mainGrid.AddChild(1, 2, backButton);
            UpdateControls();
            // The account is fetched only when signed in; otherwise the provider buttons show.
            if (InfiniteFlightCloudService.UserState.IsAuthenticated)
                LoadAccount();
        }

        /// <summary>
        /// Reads the account, its details and the grades from the service, then shows them; the
        /// pilot's grade is the highest one whose flight time and landings are met.
        /// </summary>
        async void LoadAccount()
        {
            try
            {
                // Refreshes the cached user, which UpdateControls reads.
                await InfiniteFlightCloudService.LoadUserInfo();
                var api = new ApiCall();
                UserDetails details = (await api.GetUserDetails()).FirstOrDefault();
                ATCSettings settings = await api.GetATCSettings(new ATCSettings());
                // All three must be present; if any is missing, the standing, grades and stats are
                // left as they were.
                if (details != null && settings != null && details.PilotStats != null)
                {
                    standingTextBlock.Text = Strings.Standing + ": " + details.Standing.ToString("0.#");
                    gradeControl.Levels = settings.GradeLevels;
                    // The grade is the highest Id among levels whose flight-time and landing
                    // minimums are both met. Take level 1 needing 0 and 0, level 2 needing 10 and
                    // 20, and level 3 needing 100 and 200: a pilot with 50 flight time and 30
                    // landings gets 2. If no level is met, DefaultIfEmpty gives 0.
                    details.PilotStats.GradeLevel = settings.GradeLevels.Where(l => details.PilotStats.TotalFlightTime >= l.MinFlightTime && details.PilotStats.TotalLandings >= l.MinLandingCount).Select(l => l.Id).DefaultIfEmpty(0).Max();
                    // The stats, with the computed grade, are kept on the service for other pages.
                    InfiniteFlightCloudService.Stats = details.PilotStats;
                }
            }
            catch (Exception)
            {
                // Without the service the page shows what the device keeps.
            }
            // Runs after success or failure, so the page shows whatever the service now holds.
            UpdateControls();
        }
		#endregion

        #region Page Implementation
        public override void OnNavigatedFrom(PageBase nextPage)
        {
            base.OnNavigatedFrom(nextPage);
            InfiniteFlightCloudService.Instance.AuthenticationCompleted -= CloudService_AuthenticationCompleted;
        }

        void standingTextBlock_Clicked(object sender, EventArgs e)
        {
            // Both events are reported before the statistics page opens.
            Abacus.ReportEvent("Ranking: Experience");
            Abacus.ReportEvent("Handling Rating: Experience");
            PageManager.SetNextPage(new GlobalStatisticsPage());
        }

        void gradeControl_Clicked(object sender, EventArgs e)
        {
            Abacus.ReportEvent("Ranking: License");
            Abacus.ReportEvent("Handling Rating: License");
            PageManager.SetNextPage(new GlobalStatisticsPage());
        }

        void subscriptionInfoTextBlock_Clicked(object sender, EventArgs e)
        {
            // A signed-in user without a subscription gets no response to the tap; otherwise the
            // page resets to a new ConnectionPage.
            if (InfiniteFlightCloudService.UserState.IsAuthenticated == true && noActiveSubscription)
                return;

            // we need to log the users in, this cannot be 
            // done from here so we will navigate to the 
            // connection page
            PageManager.ResetPage(new ConnectionPage());
        }
        #endregion

        #region Control Implementations
        void SetupTabControl()
        {
            gradeControl = new GradeControl();
            gradeControl.Clicked += gradeControl_Clicked;

            connectedGrid = new Grid();

            logoutButton = new Button { Text = "LOGOUT" };
            logoutButton.ButtonClicked += logoutButton_ButtonClicked;
            displayNameTextBlock = new TextBlock { FontSize = 32, VerticalTextAlignment = VerticalAlignment.Center };
            callSignTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            callSignTextBlock.Clicked += (sender, e) => PageManager.SetNextPage(new CallSignSelectionPage());
            standingTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            standingTextBlock.Clicked += standingTextBlock_Clicked;
            subscriptionInfoText = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            subscriptionInfoText.Clicked += subscriptionInfoTextBlock_Clicked;
            connectedGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            foreach (UIControl part in new UIControl[] { displayNameTextBlock, callSignTextBlock, standingTextBlock, subscriptionInfoText, gradeControl, logoutButton })
            {
                // Each part gets a 60 px row except the grades, which take the star row; that
                // makes six rows, with the grades fifth.
                connectedGrid.RowDefinitions.Add(part == gradeControl ? new RowDefinition(0f, 1f) { HasStar = true } : new RowDefinition(60f, 0f));
                connectedGrid.AddChild(0, connectedGrid.RowDefinitions.Count - 1, part);
            }

            disconnectedGrid = new Grid();
            facebookConnectButton = new Button(Strings.SignInWithFacebook, true) { Margin = new Margin(0, 8) };
            googleConnectButton = new Button(Strings.SignInWithGoogle, true) { Margin = new Margin(0, 8) };
            facebookConnectButton.ButtonClicked += (sender, e) => Connect(AuthProvider.Facebook);
            googleConnectButton.ButtonClicked += (sender, e) => Connect(AuthProvider.Google);
            disconnectedGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            disconnectedGrid.RowDefinitions.AddRange(new[] { new RowDefinition(76f, 0f), new RowDefinition(76f, 0f) });
            disconnectedGrid.AddChild(0, 0, facebookConnectButton);
            disconnectedGrid.AddChild(0, 1, googleConnectButton);
        }

        /// <summary>
        /// Signs in with the provider from the sign-in page, which comes back here when done.
        /// </summary>
        void Connect(AuthProvider provider)
        {
            // The account page to come back to is made now and handed to the sign-in page, which
            // resets to it on success.
            var connectionPage = new ConnectionPage(new UserAccountPage());
            PageManager.ResetPage(connectionPage);
            // SignIn runs on the page just shown and hands control back at its first await.
            connectionPage.SignIn(provider);
        }

        void logoutButton_ButtonClicked(object sender, EventArgs e)
        {
            // Signs out and redraws at once; Update would also catch the change on the next frame.
            InfiniteFlightCloudService.SignOut();
            UpdateControls();
        }

        public override void Destroy()
        {
            base.Destroy();
        }
        #endregion

        #region Commands
        void CloudService_AuthenticationCompleted(object sender, EventArgs e)
        {
            // A sign-in completed elsewhere reloads the account here.
            LoadAccount();
        }
        #endregion
        #region Updates

        void UpdateControls()
        {
            bool signedIn = InfiniteFlightCloudService.UserState.IsAuthenticated;
            // Exactly one of the two panels shows.
            connectedGrid.IsVisible = signedIn;
            disconnectedGrid.IsVisible = !signedIn;
            User user = InfiniteFlightCloudService.UserInfo;
            displayNameTextBlock.Text = user == null ? null : user.DisplayName;
            // With no user, or a user without a call sign, the line prompts the user to choose
            // one.
            callSignTextBlock.Text = Strings.CallSign + ": " + (user == null || string.IsNullOrEmpty(user.CallSign) ? Strings.ChooseCallSign : user.CallSign);
            // A missing purchase status counts as 0 and is compared with Subscribed.
            noActiveSubscription = InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0) != (int)SubscriptionStatus.Subscribed;
            subscriptionInfoText.Text = noActiveSubscription ? Strings.NoActiveSubscription : Strings.Subscribed;
        }
        public override void Update(float dt)
        {
            // A sign-in or sign-out made elsewhere (the status bar's dialog) shows here too.
            if (connectedGrid.IsVisible != InfiniteFlightCloudService.UserState.IsAuthenticated)
                UpdateControls();
            base.Update(dt);
        }

        public override void Render(RenderingContext context)
        {
            base.Render(context);
        }
        #endregion

        public TextBlock subscriptionInfoTextBlock
        {
            set
            {
            }
        }
    }
}
