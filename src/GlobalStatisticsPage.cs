/*
 * Leaderboard page that asks the cloud service for rankings and shows them in list boxes. The top
 * buttons pick the time scope or switch between flight and mission leaderboards. Every choice goes
 * through UpdateLists, which marks the page as loading and requests the matching lists. Results
 * come back through CloudService events subscribed in the constructor and removed in
 * OnNavigatedFrom; their handlers fill the lists, or set the failed flag, and clear loading. Until
 * then Update shows an overlay with animated dots, or the failure text, over the lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Runtime.Serialization.Json;

using Microsoft.WindowsAzure.MobileServices;
using ModernHttpClient;
using Microsoft.Xna.Framework;
using InfiniteFlight;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.UI;
using InfiniteFlight.GameObjects;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// The leaderboards the statistics page shows: flight time and landings, or mission scores.
	/// </summary>
	public enum StatsType
	{
		Flights,
		Missions,
	}

	class GlobalStatisticsPage : PageBase
	{
		/// <summary>
		/// Holds the three scope buttons first, then the type button; UpdateLists casts a scope
		/// button's index in this list to TimeScope.
		/// </summary>
		protected List<Button> buttons = new List<Button>();

		ListBox flightTimesList;
		ListBox landingsList;
		TextBlock userRankTextBlock;
		Grid loadingGrid;
		Grid flightsControlsGrid;
		Grid missionsControlsGrid;
		TextBlock loadingTextBlock;

		StatsType statsType;

		/// <summary>
		/// Read by Update every frame to choose between showing the lists, the loading text and the
		/// failure text.
		/// </summary>
		bool failed;
		bool loading = true;
		
		/// <summary>
		/// The loading text with zero to three dots, cycled by Update.
		/// </summary>
		string[] loadingStrings;
		float time;
		int index;
		TimeScope _timespan;
		ListBox missionsListbox;
		Button leaderboardTypeButton;
		ListBox _missionsScoreListbox;
		int _flightTimeRank;
		int _landingCountRank;
		int _totalFlightTime;
		int _totalLandingCount;

        /// <summary>
        /// The time scope of the lists; setting it asks the server for them again.
        /// </summary>
        public TimeScope Timespan
        {
            // Passing no button to UpdateLists keeps both this scope and the current type, then
            // requests the lists.
            set { _timespan = value; UpdateLists(null); }
        }

        public StatsType StatsType
        {
            set
            {
                statsType = value;
                // Both grids share one cell of the main grid; only the one for the current type is
                // visible.
                flightsControlsGrid.IsVisible = value == StatsType.Flights;
                missionsControlsGrid.IsVisible = value == StatsType.Missions;
                // The type button names the other type, the one a click switches to.
                leaderboardTypeButton.Text = value == StatsType.Flights ? Strings.Missions : Strings.Flights;
            }
        }

        /// <summary>
        /// The scope buttons and the leaderboard type above the lists of flight times and landings
        /// (or of missions and their scores), the user's own rank, and Back; the all-time lists are
        /// asked for at once.
        /// </summary>
        public GlobalStatisticsPage()
        {
            loadingStrings = new[] { Strings.Loading, Strings.Loading + ".", Strings.Loading + "..", Strings.Loading + "..." };
            var topGrid = new Grid();
            topGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            // Scope buttons in the order now, last three months, all time.
            foreach (string text in new[] { Strings.TimeScopeNow, Strings.TimeScopeLastThreeMonths, Strings.TimeScopeAllTime })
            {
                var button = new Button(text, false) { Margin = new Margin(6, 10) };
                button.ButtonClicked += (sender, e) => UpdateLists((Button)sender);
                buttons.Add(button);
            }
            leaderboardTypeButton = new Button(Strings.Missions, true) { Margin = new Margin(6, 10) };
            leaderboardTypeButton.ButtonClicked += (sender, e) => UpdateLists((Button)sender);
            buttons.Add(leaderboardTypeButton);
            foreach (Button button in buttons)
            {
                // Each of the four buttons gets a quarter of the top row's width.
                topGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 0.25f));
                topGrid.AddChild(topGrid.ColumnDefinitions.Count - 1, 0, button);
            }

            flightTimesList = new ListBox { Margin = new Margin(10, 10), EmptyText = Strings.FlightTime };
            flightTimesList.RenderingItem += flightTimesList_RenderingItem;
            landingsList = new ListBox { Margin = new Margin(10, 10), EmptyText = Strings.Landings };
            landingsList.RenderingItem += landingsList_RenderingItem;
            flightsControlsGrid = new Grid();
            flightsControlsGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            flightsControlsGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            flightsControlsGrid.AddChild(0, 0, flightTimesList);
            flightsControlsGrid.AddChild(1, 0, landingsList);

            missionsListbox = new ListBox { Margin = new Margin(10, 10), EmptyText = Strings.Missions };
            missionsListbox.RenderingItem += missionsListbox_RenderingItem;
            missionsListbox.SelectedIndexChanged += (sender, e) => UpdateLists(null);
            // Only missions with a leaderboard id are listed; choosing one requests its scores
            // through UpdateLists.
            missionsListbox.Populate(DI.Aircraft.missions.Where(m => m.LeaderboardID != Guid.Empty).ToList());
            // The setter stores the list box in the field the next lines use.
            MissionsScoreListbox = new ListBox { Margin = new Margin(10, 10) };
            _missionsScoreListbox.RenderingItem += missionsScoreListbox_RenderingItem;
            missionsControlsGrid = new Grid();
            missionsControlsGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.4f), new ColumnDefinition(0f, 0.6f) });
            missionsControlsGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            missionsControlsGrid.AddChild(0, 0, missionsListbox);
            missionsControlsGrid.AddChild(1, 0, _missionsScoreListbox);

            loadingTextBlock = new TextBlock { TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            loadingGrid = new Grid { Background = UIResources.BackgroundColor2 };
            loadingGrid.AddChild(loadingTextBlock);
            userRankTextBlock = new TextBlock { TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(380, 10) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(80f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(50f, 0f), new RowDefinition(80f, 0f) });
            mainGrid.AddChild(0, 0, topGrid);
            mainGrid.AddChild(0, 1, flightsControlsGrid);
            mainGrid.AddChild(0, 1, missionsControlsGrid);
            // Added after both grids in the same cell, so the loading overlay lies over them.
            mainGrid.AddChild(0, 1, loadingGrid);
            mainGrid.AddChild(0, 2, userRankTextBlock);
            mainGrid.AddChild(0, 3, backButton);

            CloudService.Instance.FlightRankingRetrievedSuccessfully += CloudService_FlightRankingRetrieved;
            CloudService.Instance.FlightRankingRetrievalFailed += CloudService_RetrievalFailed;
            CloudService.Instance.UserFlightRankingRetrievedSuccessfully += CloudService_UserFlightRankingRetrieved;
            CloudService.Instance.ScoresRetrievedSuccessfully += CloudService_ScoresRetrieved;
            CloudService.Instance.ScoresRetrievalFailed += CloudService_RetrievalFailed;
            // The type is set before the scope because the Timespan setter requests the lists
            // based on statsType; the first request is therefore for all-time flight lists.
            StatsType = StatsType.Flights;
            Timespan = TimeScope.AllTime;
        }

        public override void OnNavigatedFrom(PageBase nextPage)
        {
            base.OnNavigatedFrom(nextPage);
            CloudService.Instance.FlightRankingRetrievedSuccessfully -= CloudService_FlightRankingRetrieved;
            CloudService.Instance.FlightRankingRetrievalFailed -= CloudService_RetrievalFailed;
            CloudService.Instance.UserFlightRankingRetrievedSuccessfully -= CloudService_UserFlightRankingRetrieved;
            CloudService.Instance.ScoresRetrievedSuccessfully -= CloudService_ScoresRetrieved;
            CloudService.Instance.ScoresRetrievalFailed -= CloudService_RetrievalFailed;
        }

        void CloudService_FlightRankingRetrieved(object sender, FlightRankingRetrievedEventArgs e)
        {
            // Score3 divided by 3600 becomes TotalHours, which the row multiplies by 3600 again
            // for display. Each rank is the entry's position plus one.
            flightTimesList.Populate(e.RetrievedScores.FlightTimeEntries.Select((item, i) => new FlightTimeEntry { Username = item.Username, TotalHours = (float)(item.Score3 / 3600), Index = i + 1 }).ToList());
            // Score1 holds the landing count here.
            landingsList.Populate(e.RetrievedScores.LandingEntries.Select((item, i) => new LandingCountEntry { Username = item.Username, LandingCount = (int)item.Score1, Index = i + 1 }).ToList());
            // The user's own ranking arrives through a separate event and only updates the rank
            // line; it does not affect loading.
            Completed();
        }

        void CloudService_UserFlightRankingRetrieved(object sender, UserFlightRankingRetrievedEventArgs e)
        {
            // Each setter rebuilds the rank line, so it is written four times here, the last time
            // with all four values.
            FlightTimeRank = e.Ranking.FlightTimeRank;
            LandingCountRank = e.Ranking.LandingCountRank;
            TotalFlightTime = e.Ranking.TotalFlightTime;
            TotalLandingCount = e.Ranking.TotalLandingCount;
        }

        void CloudService_ScoresRetrieved(object sender, ScoresRetrievedEventArgs e)
        {
            _missionsScoreListbox.Populate(e.RetrievedScores.Select((item, i) => new MissionRankingEntry { Username = item.Username, Score = (int)item.Score1, Index = i + 1 }).ToList());
            Completed();
        }

        /// <summary>
        /// Shared by the flight and the mission failure events.
        /// </summary>
        void CloudService_RetrievalFailed(object sender, EventArgs e)
        {
            ConnectionFailed();
        }

        /// <summary>
        /// A row: the rank and name on the left, the value on the right; the user's own row in
        /// the accent colour.
        /// </summary>
        void RenderRow(RenderingContext context, int index, string username, string value, Rectangle bounds, Color foreground)
        {
            // The user's own row is found by display name; when there is no user info, every row
            // keeps the list's colour.
            var user = InfiniteFlightCloudService.UserInfo;
            if (user != null && username == user.DisplayName)
                foreground = UIResources.AccentColor2;
            // Eight pixels of padding; name and value share the same bounds, aligned left and
            // right.
            bounds.Inflate(-8, 0);
            context.DrawString(UIResources.NormalFont, index + ". " + username, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
            context.DrawString(UIResources.NormalFont, value, bounds, HorizontalAlignment.Right, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }

        void missionsScoreListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
            var entry = (MissionRankingEntry)item;
            RenderRow(context, entry.Index, entry.Username, entry.Score.ToString(), itemBounds, foreground);
        }

        void missionsListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
            bounds.Inflate(-8, 0);
            context.DrawString(UIResources.NormalFont, ((Mission)item).Description, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }

		/// <summary>
		/// Draws the text onto the given button.
		/// </summary>
		void RenderText(Button button, RenderingContext context, string text)
		{
            context.DrawString(UIResources.NormalFont, text, button.Bounds, HorizontalAlignment.Center, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, UIResources.TextForegroundColor);
        }

        /// <summary>
        /// A scope button sets the scope, the type button switches between flights and missions,
        /// and null keeps both; then the lists are asked for anew.
        /// </summary>
        void UpdateLists(Button button)
		{
            // The type button flips the type, and its setter also swaps the visible grid. A scope
            // button sets the scope from its position among the first three.
            if (button == leaderboardTypeButton)
                StatsType = statsType == StatsType.Flights ? StatsType.Missions : StatsType.Flights;
            else if (button != null)
                _timespan = (TimeScope)buttons.IndexOf(button);
            // The current scope's button is disabled and the other two enabled; a scope value of 2
            // disables the third.
            for (int i = 0; i < 3; i++)
                buttons[i].IsEnabled = i != (int)_timespan;
            loading = true;
            failed = false;
            // Flights take two requests: the top 100 of each list and the user's own ranking.
            // Missions need a mission chosen; without one nothing is requested and loading clears
            // at once.
            if (statsType == StatsType.Flights)
            {
                CloudService.Instance.GetFlightRanking(_timespan, 100);
                CloudService.Instance.GetUserFlightRanking(_timespan);
            }
            else if (missionsListbox.SelectedItem != null)
                CloudService.Instance.GetScores(((Mission)missionsListbox.SelectedItem).LeaderboardID, _timespan);
            else
                loading = false;
		}
		
		void Completed()
		{
            loading = false;
		}
		
		void ConnectionFailed()
		{
            loading = false;
            failed = true;
		}

		public override void Update(float dt)
		{
            base.Update(dt);
            // Every 0.4 seconds the next loading text appears: the dots grow to three, then start
            // again from none.
            time += dt;
            if (time > 0.4f)
            {
                time = 0;
                index = (index + 1) % loadingStrings.Length;
            }
            // After a failure the overlay stays and shows the failure text instead of the dots.
            loadingGrid.IsVisible = loading || failed;
            loadingTextBlock.Text = failed ? Strings.RankingFailed : loadingStrings[index];
        }

        void UpdateUserRanking()
        {
            userRankTextBlock.Text = Strings.YourRank + ": " + Strings.FlightTime + " " + Rank(_flightTimeRank) + " (" + Helper.FormatTimespan(_totalFlightTime) + "), "
                + Strings.Landings + " " + Rank(_landingCountRank) + " (" + _totalLandingCount + ")";
        }

        static string Rank(int rank)
        {
            // A positive rank shows as "#12" for 12; zero or less shows the not-ranked text.
            return rank > 0 ? "#" + rank : Strings.NotRanked;
        }

		void flightTimesList_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
            var entry = (FlightTimeEntry)item;
            // Hours times 3600 turns the value back into seconds for FormatTimespan.
            RenderRow(context, entry.Index, entry.Username, Helper.FormatTimespan(entry.TotalHours * 3600.0), itemBounds, foreground);
        }
		
		void landingsList_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
            var entry = (LandingCountEntry)item;
            RenderRow(context, entry.Index, entry.Username, entry.LandingCount.ToString(), itemBounds, foreground);
        }

		/// <summary>
		/// Only stores the list box; the constructor places it in the missions grid itself.
		/// </summary>
		public ListBox MissionsScoreListbox
        {
            set { _missionsScoreListbox = value; }
        }

		/// <summary>
		/// Each of these four setters stores its value and rewrites the rank line.
		/// </summary>
		public int FlightTimeRank
        {
            set { _flightTimeRank = value; UpdateUserRanking(); }
        }

		public int LandingCountRank
        {
            set { _landingCountRank = value; UpdateUserRanking(); }
        }

		public int TotalFlightTime
        {
            set { _totalFlightTime = value; UpdateUserRanking(); }
        }

		public int TotalLandingCount
        {
            set { _totalLandingCount = value; UpdateUserRanking(); }
        }
	}
}
