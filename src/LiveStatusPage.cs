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
        RankingType CurrentType;
        TimeScope CurrentTimeScope;
        DataGrid serversDataGrid;
        Button useServerButton;
        Texture2D selectedSessionIcon;
        TextBlock descriptionTextBlock;

        #region Constructor
        public LiveStatusPage()
        {
        }
        #endregion

        #region Control Implementations
        void CloudService_SessionListUpdated(object sender, EventArgs e)
        {
        }

        void serversDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
        {
            CompetitionSession compSession = (CompetitionSession)item;
            if (compSession.Equals(InfiniteFlightCloudService.CurrentSession.Session))
            {
                if(selectedSessionIcon == null)
                    selectedSessionIcon = MainGame.Instance.Content.Load<Texture2D>(@"Content\Textures\Badge\SelectedServerIcon.png");
                context.Draw(selectedSessionIcon, cellBounds, Color.White);
            }

            foreground = Color.White;
            context.DrawString(Fonts.StandardFonts.TwelvePoint, value, cellBounds, column.HorizontalAlignment, VerticalAlignment.Center, Trimming.None, true, foreground);
        }

        void SetupTabControl()
        {
        }

        void RefreshRankingList()
        {
            if (resultsDataGrid == null || resultsDataGrid.Disposed)
                return;

            Task<RankingResult[]> res = InfiniteFlightCloudService.GetRankingAsync(CurrentType,CurrentTimeScope);
            resultsDataGrid.Foreground = Color.White;

            if (mainTabControl.SelectedTabIndex == 0)
                resultsDataGrid.DataSource = Strings.Loading;
            
            res.ContinueWith((t) =>
                {
                    if (!t.IsFaulted)
                    {
                        if (resultsDataGrid.Disposed)
                            return;

                        resultsDataGrid.ScheduleProc(() =>
                            {
                                if (t.Result == null)
                                {
                                    resultsDataGrid.Foreground = Color.Gray;
                                    resultsDataGrid.DataSource = new String[] { Strings.noResults } ;
                                    return;
                                }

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
                                resultsDataGrid.Columns[0].SetValueConverter(typeof(ColorValueConverter));
                                
                                resultsDataGrid.HeaderForeground =  Color.White;
                                resultsDataGrid.DataSource = from n in t.Result orderby n.Value descending select new LogbookEntryDataModel(n);
                            });
                       
                    }
                });
            
        }

        public override void Destroy()
        {
            InfiniteFlightCloudService.SessionListUpdated -= CloudService_SessionListUpdated;
            InfiniteFlightCloudService.AuthenticationCompleted -= CloudService_AuthenticationCompleted;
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
