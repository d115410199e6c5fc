/*
 * Shows the Live account state and the server list. The top row holds either the sign-in buttons
 * or the welcome line with Logout, and UpdateControls picks one from the service's authentication
 * state; both sign-in buttons go through a ConnectionPage. The servers tab lists
 * InfiniteFlightCloudService.Sessions, marks the current session with an icon and lets a signed-in
 * user make the selected session current. The service's session-list and authentication events are
 * subscribed in the constructor and removed in Destroy.
 */
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Alvatec.InfiniteRunway
{
    public class LiveStatusPage : PageBase
    {
        TextBlock displayNameTextBlock;
        Button facebookConnectButton;
        Button googleConnectButton;
        Button logoutButton;
        Grid connectionGrid;
        Grid connectedGrid;
        TextBlock authenticationTextBlock;
        TextBlock totalTimeTextBlock;
        Grid connectingGrid;
        DataGrid resultsDataGrid;
        TabControl mainTabControl;
        /// <summary>
        /// The ranking kind and time scope of the ranking request; the kind also picks the results
        /// grid's value column header.
        /// </summary>
        RankingType CurrentType;
        TimeScope CurrentTimeScope;
        DataGrid serversDataGrid;
        Button useServerButton;
        Texture2D selectedSessionIcon;
        TextBlock descriptionTextBlock;

        #region Constructor
        /// <summary>
        /// The Live account and servers: sign in with Facebook or Google, or see the welcome and
        /// sign out; the servers' sessions, one of which is picked for the flights to come; the
        /// rankings.
        /// </summary>
        public LiveStatusPage()
        {
            authenticationTextBlock = new TextBlock { Text = Strings.UnableConnectLIVE, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            facebookConnectButton = new Button("Facebook", true) { Margin = new Margin(10, 10) };
            googleConnectButton = new Button("Google", true) { Margin = new Margin(10, 10) };
            facebookConnectButton.ButtonClicked += (sender, e) => Connect(AuthProvider.Facebook);
            googleConnectButton.ButtonClicked += (sender, e) => Connect(AuthProvider.Google);
            connectionGrid = new Grid();
            // Half the width for the message and a quarter for each provider button.
            connectionGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.25f), new ColumnDefinition(0f, 0.25f) });
            connectionGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            connectionGrid.AddChild(0, 0, authenticationTextBlock);
            connectionGrid.AddChild(1, 0, facebookConnectButton);
            connectionGrid.AddChild(2, 0, googleConnectButton);

            displayNameTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            totalTimeTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            logoutButton = new Button(Strings.CloudLoginDialog_LogoutButton, false) { Margin = new Margin(10, 10) };
            logoutButton.ButtonClicked += (sender, e) =>
            {
                // Signs out, then redraws the top row at once instead of waiting for an event.
                InfiniteFlightCloudService.SignOut();
                UpdateControls();
            };
            connectedGrid = new Grid();
            connectedGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.25f), new ColumnDefinition(0f, 0.25f) });
            connectedGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            connectedGrid.AddChild(0, 0, displayNameTextBlock);
            connectedGrid.AddChild(1, 0, totalTimeTextBlock);
            connectedGrid.AddChild(2, 0, logoutButton);

            var backButton = new Button(Strings.Back, false) { Margin = new Margin(40, 20) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // A 90 px top row for the account state, a star row for the tabs, and 100 px for Back.
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(90f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            // Both grids share cell (0, 0); UpdateControls shows one and hides the other.
            mainGrid.AddChild(0, 0, connectionGrid);
            mainGrid.AddChild(0, 0, connectedGrid);
            SetupTabControl();
            mainGrid.AddChild(0, 1, mainTabControl);
            mainGrid.AddChild(0, 2, backButton);

            // Subscribed before the refresh below, so the handler sees the list that the refresh
            // brings.
            InfiniteFlightCloudService.SessionListUpdated += CloudService_SessionListUpdated;
            InfiniteFlightCloudService.Instance.AuthenticationCompleted += CloudService_AuthenticationCompleted;
            UpdateControls();
            InfiniteFlightCloudService.RefreshSessionList();
        }

        /// <summary>
        /// Signs in with the provider from the sign-in page, as the account dialog does.
        /// </summary>
        static void Connect(AuthProvider provider)
        {
            // The sign-in page is navigated to first and SignIn then runs on it. SignIn hands
            // control back at its first await, and its messages and navigation come from that
            // page.
            var connectionPage = new ConnectionPage();
            PageManager.SetNextPage(connectionPage);
            connectionPage.SignIn(provider);
        }
        #endregion

        #region Control Implementations
        void CloudService_SessionListUpdated(object sender, EventArgs e)
        {
            // The whole list is set again on each update. The description follows the current
            // session, not the selection.
            serversDataGrid.ItemsSource = InfiniteFlightCloudService.Sessions;
            descriptionTextBlock.Text = InfiniteFlightCloudService.CurrentSession != null ? InfiniteFlightCloudService.CurrentSession.Description : string.Empty;
        }

        void serversDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
        {
            SessionInfo session = (SessionInfo)item;
            // Equals decides which session is marked, so the mark follows the session type's own
            // equality.
            if (session.Equals(InfiniteFlightCloudService.CurrentSession))
            {
                // The icon is loaded the first time it is needed and reused for every later cell.
                if(selectedSessionIcon == null)
                    selectedSessionIcon = InfiniteRunwayGame.Instance.Content.Load<Texture2D>(@"Content\Textures\Badge\SelectedServerIcon.png");
                context.Draw(selectedSessionIcon, cellBounds, Color.White);
            }

            // The foreground passed in is ignored, so all server text is white.
            foreground = Color.White;
            context.DrawString(UIResources.NormalFont, value, cellBounds, column.HorizontalAlignment, VerticalAlignment.Center, Trimming.None, true, foreground);
        }

        /// <summary>
        /// The servers' tab: the sessions (the one in use marked), the description of the one
        /// picked, and Use server, which makes it the session of the flights to come.
        /// </summary>
        void SetupTabControl()
        {
            serversDataGrid = new DataGrid { Foreground = Color.White, HeaderForeground = Color.White, BackgroundColor = UIResources.BackgroundColor2, AlternateBackground = UIResources.AlternatingColor };
            // With no binding and an empty format, GetText gives empty text for every row, which
            // leaves this cell to the icon that CellRendering draws.
            serversDataGrid.Columns.Add(new DataGridColumnDefinition { Header = "", BindingStringFormat = "", Percentage = 1, HasStar = true });
            // Star weights 1, 5, 2 and 3 split the width into elevenths: a 1100 px grid gives 100,
            // 500, 200 and 300 px.
            serversDataGrid.Columns.Add(new DataGridColumnDefinition { Header = Strings.Servers, Binding = "Name", Percentage = 5, HasStar = true });
            serversDataGrid.Columns.Add(new DataGridColumnDefinition { Header = Strings.Users, Binding = "LoadString", Percentage = 2, HasStar = true });
            serversDataGrid.Columns.Add(new DataGridColumnDefinition { Header = Strings.Region, Binding = "ServerRegion", Percentage = 3, HasStar = true });
            serversDataGrid.CellRendering += serversDataGrid_CellRendering;
            serversDataGrid.SelectedIndexChanged += (sender, e) =>
            {
                var session = serversDataGrid.SelectedItem as SessionInfo;
                descriptionTextBlock.Text = session != null ? session.Description : string.Empty;
                // The session is kept with the signed-in user's details.
                useServerButton.IsEnabled = session != null && InfiniteFlightCloudService.UserInfo != null;
            };
            descriptionTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            // Disabled until a signed-in user selects a session.
            useServerButton = new Button(Strings.UseServer, true) { IsEnabled = false, Margin = new Margin(10, 10) };
            useServerButton.ButtonClicked += (sender, e) =>
            {
                // SelectedItem is cast directly; the button is enabled only while the selection is
                // a SessionInfo.
                InfiniteFlightCloudService.CurrentSession = (SessionInfo)serversDataGrid.SelectedItem;
                InfiniteFlightCloudService.SelectOpenSession();
                // ItemsSource is set again so the marked row follows the new current session.
                serversDataGrid.ItemsSource = InfiniteFlightCloudService.Sessions;
            };
            var serversGrid = new Grid();
            serversGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.75f), new ColumnDefinition(0f, 0.25f) });
            // A star row for the list and an 80 px row for the description and the button.
            serversGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(80f, 0f) });
            // Spans both columns of row 0.
            serversGrid.AddChild(0, 0, 2, 1, serversDataGrid);
            serversGrid.AddChild(0, 1, descriptionTextBlock);
            serversGrid.AddChild(1, 1, useServerButton);

            mainTabControl = new TabControl();
            mainTabControl.AddTab(Strings.Servers, serversGrid);
        }

        void RefreshRankingList()
        {
            // Without a live results grid there is nothing to fill. disposed is checked again in
            // the continuation, because the page can go away before the service answers.
            if (resultsDataGrid == null || resultsDataGrid.disposed)
                return;

            Task<RankingResult[]> res = InfiniteFlightCloudService.GetRankingAsync(CurrentType,CurrentTimeScope);
            resultsDataGrid.Foreground = Color.White;

            // The loading text appears only while the first tab is selected.
            if (mainTabControl.SelectedTabIndex == 0)
                resultsDataGrid.ItemsSource = Strings.Loading;
            
            // The continuation runs off the UI thread, so grid changes are posted to the main
            // thread through UIKit. A faulted request leaves the grid showing what it had.
            res.ContinueWith((t) =>
                {
                    if (!t.IsFaulted)
                    {
                        if (resultsDataGrid.disposed)
                            return;

                        UIKit.UIApplication.SharedApplication.InvokeOnMainThread(() =>
                            {
                                // A null answer shows a single grey no-results row.
                                if (t.Result == null)
                                {
                                    resultsDataGrid.Foreground = Color.Gray;
                                    resultsDataGrid.ItemsSource = new String[] { Strings.noResults } ;
                                    return;
                                }

                                // The grid needs at least four columns: column 3's header names
                                // the figure CurrentType ranks by, and Highscore is used for any
                                // other type.
                                switch (CurrentType)
                                {
                                    case RankingType.Elites:
                                        resultsDataGrid.Columns[3].Header = Strings.Cost;
                                        break;
                                    case RankingType.Experience:
                                        resultsDataGrid.Columns[3].Header = Strings.Experience;
                                        break;
                                    case RankingType.Time:
                                        resultsDataGrid.Columns[3].Header = Strings.Time;
                                        break;
                                    case RankingType.Takeoffs:
                                        resultsDataGrid.Columns[3].Header = Strings.Takeoffs;
                                        break;
                                    case RankingType.FuelConsumption:
                                        resultsDataGrid.Columns[3].Header = Strings.FuelConsumption;
                                        break;
                                    case RankingType.Landings:
                                        resultsDataGrid.Columns[3].Header = Strings.Landings;
                                        break;
                                    case RankingType.LandingRating:
                                        resultsDataGrid.Columns[3].Header = Strings.Quality;
                                        break;
                                    case RankingType.CrashesPerFlightTime:
                                        resultsDataGrid.Columns[3].Header = Strings.Violations;
                                        break;
                                    default:
                                        resultsDataGrid.Columns[3].Header = Strings.Highscore;
                                        break;
                                }

                                resultsDataGrid.Columns[0].HorizontalAlignment = HorizontalAlignment.Center;
                                // Column 0 gets centred text and a colour converter for its
                                // values.
                                resultsDataGrid.Columns[0].SetValueConverter(typeof(ColorValueConverter));
                                
                                resultsDataGrid.HeaderForeground =  Color.White;
                                // Highest value first.
                                resultsDataGrid.ItemsSource = from n in t.Result orderby n.Value descending select n;
                            });
                       
                    }
                });
            
        }

        /// <summary>
        /// Removes both the static and the instance event handler, so the service no longer calls
        /// into a destroyed page.
        /// </summary>
        public override void Destroy()
        {
            InfiniteFlightCloudService.SessionListUpdated -= CloudService_SessionListUpdated;
            InfiniteFlightCloudService.Instance.AuthenticationCompleted -= CloudService_AuthenticationCompleted;
            base.Destroy();
        }
        #endregion

        #region Commands

        void CloudService_AuthenticationCompleted(object sender, EventArgs e)
        {
            UpdateControls();
        }

        #endregion

        #region Updates
        void UpdateControls()
        {
            // Signed in shows the welcome line and refreshes the rankings; signed out shows only
            // the sign-in row.
            if (InfiniteFlightCloudService.UserState.IsAuthenticated)
            {
                connectedGrid.IsVisible = true;
                connectionGrid.IsVisible = false;

                displayNameTextBlock.Text = string.Format("Welcome {0}", InfiniteFlightCloudService.UserState.DisplayName);
                totalTimeTextBlock.Text = "your online";
                RefreshRankingList();
                return;
            }
            connectionGrid.IsVisible = true;
            connectedGrid.IsVisible = false;
        }
        #endregion
    }
}
