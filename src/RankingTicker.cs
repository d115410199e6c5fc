using System.Collections.Generic;
using System.Net.Http;
using Alvatec.Framework;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	public class TickerEntry
	{
		string description;
		public string Description { set { description = value; } }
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

		public RankingTicker ()
		{

		}

		void RequestData ()
		{
		}

		void CleanEntries ()
		{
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
		}

		internal override void OnTap ( TouchActionEventArgs e )
		{
		}

		void UpdateCurrentItem ()
		{
		}

		public override void Render ( RenderingContext context )
		{
		}

		void Next(RenderingContext context, TickerEntry entry)
		{
		}
	}
}
