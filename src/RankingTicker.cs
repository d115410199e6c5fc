using System;
using System.Collections.Generic;
using System.Net.Http;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using InfiniteFlight.DataTypes;
using InfiniteFlight.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	public class TickerEntry
	{
		string description;
		public string Description { get { return description; } set { description = value; } }
		public TickerEntry ()
		{
		}
	}
	/// <summary>
	/// Scrolling ticker control; a failed request is recorded in a flag rather than thrown.
	/// </summary>
	public class RankingTicker:UIControl
	{
		List<TickerEntry>entries;
		Texture2D texture;
		TickerEntry loadingEntry, failedEntry;
		bool failed, queried;
		int current, timer, interval;
		float alpha, offset, scrollingSpeed;
		TableInterpolator interpolator;
		bool moveToNext;

		/// <summary>
		/// The month's best pilots by flight time, one entry at a time passing from right to left;
		/// the ranking is asked for again every interval (ms). A tap opens the leaderboards.
		/// </summary>
		public RankingTicker ()
		{
			entries = new List<TickerEntry> ();
			loadingEntry = new TickerEntry { Description = Strings.Loading + "..." };
			failedEntry = new TickerEntry { Description = Strings.RankingFailed };
			interval = 300000;
			scrollingSpeed = 80;
			interpolator = new TableInterpolator (new[] { 0f, 0.5f }, new[] { 0f, 1f });
			texture = InfiniteRunwayGame.Instance == null ? null : InfiniteRunwayGame.Instance.RenderingContext.Texture;
		}

		void RequestData ()
		{
			queried = true;
			failed = false;
			CloudService.Instance.FlightRankingRetrievedSuccessfully += CloudService_FlightRankingRetrieved;
			CloudService.Instance.FlightRankingRetrievalFailed += CloudService_FlightRankingRetrievalFailed;
			CloudService.Instance.GetFlightRanking (TimeScope.Now, 10);
		}

		void CloudService_FlightRankingRetrieved (object sender, FlightRankingRetrievedEventArgs e)
		{
			StopListening ();
			var list = new List<TickerEntry> ();
			int rank = 1;
			foreach (ScoreItem item in e.RetrievedScores.FlightTimeEntries)
				list.Add (new TickerEntry { Description = rank++ + ". " + item.Username + "  " + item.FlightTime });
			entries = list;
		}

		void CloudService_FlightRankingRetrievalFailed (object sender, EventArgs e)
		{
			StopListening ();
			Failed ();
		}

		/// <summary>
		/// Stops listening for the answer to the last request.
		/// </summary>
		void StopListening ()
		{
			CloudService.Instance.FlightRankingRetrievedSuccessfully -= CloudService_FlightRankingRetrieved;
			CloudService.Instance.FlightRankingRetrievalFailed -= CloudService_FlightRankingRetrievalFailed;
		}

		/// <summary>
		/// Only sets the flag, so a later render or update has to read it to show the failure.
		/// </summary>
		void Failed ()
		{
			failed = true;
		}

		public override void Update ( float dt )
		{
			base.Update (dt);
			timer -= (int)(dt * 1000);
			// The ranking is asked for once the program has made its cloud service.
			if (CloudService.Instance != null && (!queried || timer <= 0)) {
				timer = interval;
				RequestData ();
			}
			offset += scrollingSpeed * dt;
			alpha = interpolator.GetY (offset / scrollingSpeed);
			UpdateCurrentItem ();
		}

		internal override void OnTap ( TouchActionEventArgs e )
		{
			base.OnTap (e);
			PageManager.SetNextPage (new GlobalStatisticsPage ());
		}

		/// <summary>
		/// Keeps the entry shown within the list, which a new ranking may have shortened.
		/// </summary>
		void UpdateCurrentItem ()
		{
			if (current >= entries.Count)
				current = 0;
		}

		/// <summary>
		/// The entry shown: the ranking's, or the loading or failure line while there is none.
		/// </summary>
		TickerEntry CurrentEntry {
			get { return entries.Count > 0 ? entries [current] : failed ? failedEntry : loadingEntry; }
		}

		public override void Render ( RenderingContext context )
		{
			Rectangle bounds = Bounds;
			if (texture != null)
				context.Draw (texture, bounds, UIResources.BackgroundColor2);
			TickerEntry entry = CurrentEntry;
			if (moveToNext)
				Next (context, entry);
			Vector2 size = context.MeasureString (entry.Description, UIResources.FontSizeSmall);
			var textBounds = new Rectangle ((int)(bounds.Right - offset), bounds.Y, (int)size.X + 1, bounds.Height);
			context.PushScissorRectangle (bounds, true);
			context.DrawString (0, UIResources.FontSizeSmall, entry.Description, textBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.None, false, UIResources.TextForegroundColor * alpha);
			context.PopScissorRectangle ();
			moveToNext = textBounds.Right < bounds.Left;
		}

		/// <summary>
		/// The entry has passed: the next one comes in from the right.
		/// </summary>
		void Next(RenderingContext context, TickerEntry entry)
		{
			moveToNext = false;
			offset = 0;
			if (entries.Count > 0)
				current = (current + 1) % entries.Count;
		}
	}
}
