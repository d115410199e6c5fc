using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Runtime.Serialization.Json;

using Microsoft.WindowsAzure.MobileServices;
using ModernHttpClient;
using Microsoft.Xna.Framework;
using InfiniteFlight;
using IF;
using InfiniteFlight.Common;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Leaderboard page: flight-time, landing and mission-score lists with the user's own rank and
	/// totals.
	/// </summary>
	class GlobalStatisticsPage : PageBase
	{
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
		/// Flags for the network load: loading stays true until it completes, failed marks a lost
		/// connection.
		/// </summary>
		bool failed;
		bool loading = true;
		
		/// <summary>
		/// loadingStrings, time and index drive the text shown while loading.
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

        public TimeScope Timespan
        {
            set { }
        }

        public StatsType StatsType
        {
            set { }
        }

        public GlobalStatisticsPage()
        {
        }

        void missionsScoreListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
        }

        void missionsListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }

		/// <summary>
		/// Draws text p onto the given button.
		/// </summary>
		void RenderText(Button button, RenderingContext context, string p)
		{
        }

        void UpdateLists(Button button)
		{
		}
		
		/// <summary>
		/// Completed and ConnectionFailed end the loading state, one on success and one on failure.
		/// </summary>
		void Completed()
		{
		}
		
		void ConnectionFailed()
		{
		}

		/// <summary>
		/// Per-frame step; dt is the time since the previous frame.
		/// </summary>
		public override void Udpate(float dt)
		{
        }

        void UpdateUserRanking()
        {
        }

		void flightTimesList_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
        }
		
		void landingsList_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
        }

		public ListBox missionsScoreListbox
        {
            set { }
        }

		public int FlightTimeRank
        {
            set { }
        }

		public int LandingCountRank
        {
            set { }
        }

		public int TotalFlightTime
        {
            set { }
        }

		public int TotalLandingCount
        {
            set { }
        }
	}
}
