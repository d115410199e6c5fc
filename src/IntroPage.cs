/*
 * Builds the home page: three play-mode buttons in a 400 px centre column, plus About, Settings,
 * the social buttons, a ranking ticker and a notice panel. The mode buttons are made without text;
 * OnNavigatedTo gives them their labels and click handlers, each of which shows that mode's
 * promotion. Update checks every frame for the daily promotion image. The first time
 * DailySplashscreenDownloader reports it available, the image shows as a modal dialog until it is
 * tapped.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace Alvatec.InfiniteRunway
{
    public class IntroPage : PageBase
    {
        Button soloButton;
        Button multiplayerButton;
        Button atcButton;
        Button facebookButton;
        Button twitterButton;
        Button settingsButton;

        #region Ctor
        public IntroPage()
        {
            // These start with no text; OnNavigatedTo labels them.
            soloButton = new Button(null, true);
            multiplayerButton = new Button(null, true);
            atcButton = new Button(null, true);
            facebookButton = new Button(Strings.Facebook, false);
            twitterButton = new Button(Strings.Twitter, false);

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(400f, 0f));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // Row 0 takes 0.3 of the page height as a share, so a 768 px page gives it 230 px; the
            // About button and the ranking ticker sit in it.
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 0.3f));
            var aboutButton = new Button(Strings.About, false) { Width = 120, Height = 60, Margin = new Margin(20, 20), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
            aboutButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new AboutPage());
            mainGrid.AddChild(0, 0, aboutButton);
            foreach (Button button in new[] { soloButton, multiplayerButton, atcButton })
            {
                button.Margin = new Margin(0, 10);
                button.FontSize = 28;
                // Each mode button gets its own 90 px row in the centre column, rows 1 to 3 in
                // array order.
                mainGrid.RowDefinitions.Add(new RowDefinition(90f, 0f));
                mainGrid.AddChild(1, mainGrid.RowDefinitions.Count - 1, button);
            }
            // The star row takes what is left, and the 80 px row after it (row 5) holds the social
            // buttons.
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mainGrid.RowDefinitions.Add(new RowDefinition(80f, 0f));

            var socialGrid = new Grid();
            socialGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            socialGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.5f));
            socialGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            facebookButton.Margin = new Margin(10, 10);
            twitterButton.Margin = new Margin(10, 10);
            socialGrid.AddChild(0, 0, facebookButton);
            socialGrid.AddChild(1, 0, twitterButton);
            // Count - 1 is row 5 here, the row just added.
            mainGrid.AddChild(1, mainGrid.RowDefinitions.Count - 1, socialGrid);

            // Bottom-aligned in row 0 of the centre column, just above the mode buttons.
            var rankingTicker = new RankingTicker { Height = 36, Margin = new Margin(0, 10), VerticalAlignment = VerticalAlignment.Bottom };
            mainGrid.AddChild(1, 0, rankingTicker);
            var notamsControl = new NotamsControl
            {
                Margin = new Margin(20, 10),
                ShowNotams = true,
                FeedUrls = new[] { Core.Utils.Settings.ServerAddress("https://forum.example/c/announcements.json"), Core.Utils.Settings.ServerAddress("https://forum.example/c/events.json") },
                ExcludedTitles = new[] { "About the Announcements category", "About the Events category" },
            };
            // Column 2 from row 1, one column wide and four rows tall: the right-hand column
            // beside the three mode buttons and the star row.
            mainGrid.AddChild(2, 1, 1, 4, notamsControl);

            settingsButton = new Button(Strings.Settings, false) { Width = 140, Height = 50, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top, Margin = new Margin(10, 10) };
            settingsButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new SettingsPage());
            // Column 2, row 0: the top right, aligned right in its cell.
            mainGrid.AddChild(2, 0, settingsButton);
        }
        #endregion
        #region Implementations
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            // The social buttons' click handlers are attached here, not in the constructor.
            InitializeSocialButtons();
            
            // Labels are set here because the constructor made these buttons with null text.
            atcButton.Text = Strings.BtnMPJobBoard;
            multiplayerButton.Text = Strings.BtnMultiPlayer;
            soloButton.Text = Strings.BtnSolo;


            atcButton.ButtonClicked += atcButton_ButtonClicked;
            multiplayerButton.ButtonClicked += multiplayerButton_ButtonClicked;
            soloButton.ButtonClicked += soloButton_ButtonClicked;
        }

        /// <summary>
        /// Static, so the promotion shows at most once per run, however many IntroPage instances
        /// are made.
        /// </summary>
        static bool splashShown;

        /// <summary>
        /// The day's promotion image, once a start when it is on the device, over the home page
        /// until a tap.
        /// </summary>
        public override void Update(float dt)
        {
            base.Update(dt);
            // Checked every frame, so an image whose download finishes after the page appears
            // still shows once it is saved.
            if (splashShown || !DailySplashscreenDownloader.Available)
                return;
            // Set before loading, so a load that throws is not tried again on each frame.
            splashShown = true;
            // The image is inset 60 px on every side; on a 1024 x 768 screen its bounds are 60,
            // 60, 904 x 648.
            var splash = new Image
            {
                Bitmap = Texture2D.FromFile(InfiniteRunwayGame.Instance.GraphicsDevice, DailySplashscreenDownloader.Path),
                Bounds = new Rectangle(60, 60, UiDevice.Instance.ScreenWidth - 120, UiDevice.Instance.ScreenHeight - 120),
            };
            // A tap clears the modal dialog, which takes the image away.
            splash.Tapped += (sender, e) => UIManager.Instance.ModalDialog = null;
            UIManager.Instance.ModalDialog = splash;
        }

        void atcButton_ButtonClicked(object sender, EventArgs e)
        {
            ATCPage.ShowPromotion();
        }

        void multiplayerButton_ButtonClicked(object sender, EventArgs e)
        {
            MultiplayerPromotion.ShowPromotion();
        }

        void soloButton_ButtonClicked(object sender, EventArgs e)
        {
            ElitePromotion.ShowPromotion();
        }


        void InitializeSocialButtons()
        {
            facebookButton.ButtonClicked += (object sender, EventArgs e) =>
                {
                    // The tap is reported before the confirmation, so it counts even when the user
                    // cancels.
                    Abacus.ReportEvent("FacebookButton");
                    MessageBox.Show(Strings.OpenFacebookMessage,
                        Strings.OpenPageTitle,
                        MessageBoxButton.OKCancel,
                        (MessageBoxResult result) =>
                        {
                            // Cancel keeps the user in the app; any other answer opens the page
                            // through UIKit.
                            if (result == MessageBoxResult.Cancel)
                                return;
                            UIKit.UIApplication.SharedApplication.OpenUrl(new Foundation.NSUrl("http://www.facebook.com/ExampleStudio"));
                        });
                };

            twitterButton.ButtonClicked += (object sender, EventArgs e) =>
                {
                    Abacus.ReportEvent("TwitterButton");
                    MessageBox.Show(Strings.OpenTwitterMessage,
                    Strings.OpenPageTitle,
                    MessageBoxButton.OKCancel,
                     (MessageBoxResult result) =>
                     {
                         if (result == MessageBoxResult.Cancel)
                             return;
                         UIKit.UIApplication.SharedApplication.OpenUrl(new Foundation.NSUrl("https://twitter.com/examplestudio"));
                     });
                };
        }
        #endregion
    }
}
