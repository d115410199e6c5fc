/*
 * A one-row status bar showing the sign-in status, the account, the flight time and the Settings
 * and Help buttons. Every Update refreshes the texts from the cloud service. Tapping the account
 * opens the login dialog, and the buttons switch pages through PageManager. Nothing is drawn in
 * the IPADAPP play mode.
 */
#region Using directives

using System;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace Alvatec.InfiniteRunway
{
    public class UserStatusControl : Grid
    {
        TextBlock statusTextblock;
        TextBlock userAccountTextblock;
        TextBlock flightTimeTextBlock;
        Button settingsButton;
        Button helpButton;

        /// <summary>
        /// Only read by Render.
        /// </summary>
        PlayMode playMode;

        public PlayMode PlayMode
        {
            set
            {
                this.playMode = value;
            }
        }

        /// <summary>
        /// The status and the account (tap it to sign in or out), the flight time, and the
        /// Settings and Help buttons, in one row.
        /// </summary>
        public UserStatusControl()
        {
            statusTextblock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            userAccountTextblock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            // A new dialog opens on every tap, whether the user is signed in or not.
            userAccountTextblock.Clicked += (sender, e) => new CloudLoginDialog().Show();
            flightTimeTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            settingsButton = new Button(Strings.Settings, false) { Margin = new Margin(4, 4) };
            settingsButton.ButtonClicked += settingsButton_OnClick;
            helpButton = new Button(Strings.About, false) { Margin = new Margin(4, 4) };
            helpButton.ButtonClicked += helpButton_OnClick;
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            // The status and account columns are star columns; flight time, Settings and Help each
            // get a column defined with 140.
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(0f, 1f, true), new ColumnDefinition(140f, 0f), new ColumnDefinition(140f, 0f), new ColumnDefinition(140f, 0f) });
            // AddChild takes the column first; there is only row 0.
            AddChild(0, 0, statusTextblock);
            AddChild(1, 0, userAccountTextblock);
            AddChild(2, 0, flightTimeTextBlock);
            AddChild(3, 0, settingsButton);
            AddChild(4, 0, helpButton);
        }

        /// <summary>
        /// Shows whether the user is signed in, and as whom, and the flight time the service counts.
        /// </summary>
        public override void Update(float p)
        {
            bool signedIn = InfiniteFlightCloudService.UserState.IsAuthenticated;
            Cloud.User user = InfiniteFlightCloudService.UserInfo;
            statusTextblock.Text = signedIn ? Strings.SignedIn : Strings.NotSignedIn;
            // When signed out, this shows the sign-in title. When signed in, it shows the display
            // name with the call sign in brackets when there is one, so name A and call sign B
            // give "A (B)"; it shows nothing while UserInfo is null.
            userAccountTextblock.Text = !signedIn ? Strings.SignInTitle : user == null ? null : user.DisplayName + (string.IsNullOrEmpty(user.CallSign) ? "" : " (" + user.CallSign + ")");
            Cloud.PilotStats stats = InfiniteFlightCloudService.Stats;
            // The total flight time followed by the Hours string, shown only when signed in and
            // stats exist; otherwise the text is cleared.
            flightTimeTextBlock.Text = signedIn && stats != null ? stats.TotalFlightTime + " " + Strings.Hours : null;
            base.Update(p);
        }

        public override void Render(RenderingContext context)
        {
            // In IPADAPP mode the control is skipped when drawing, though Update still refreshes
            // it.
            if (playMode != PlayMode.IPADAPP)
            {
                base.Render(context);
            }
        }

        private static void displayProcessing_OnClick(object sender, EventArgs e)
        {
            DynamicConsole.IsVisible = !DynamicConsole.IsVisible;
        }

        private static void togglePiP_OnClick(object sender, EventArgs e)
        {
            PipManager.IsPipVisible = !PipManager.IsPipVisible;
        }

        /// <summary>
        /// Opens the settings page. A sender that is not a Button is ignored.
        /// </summary>
        private static void settingsButton_OnClick(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                PageManager.SetNextPage(new SettingsPage());
            }
        }

        /// <summary>
        /// Opens the about and help page. A sender that is not a Button is ignored.
        /// </summary>
        private static void helpButton_OnClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                PageManager.SetNextPage(new AboutPage());
            }
        }
    }
}
