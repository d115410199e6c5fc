/*
 * Lists notices from NotamsManager together with topics from forum feeds fetched as JSON. The
 * first Update asks the manager for its notices and starts the forum download. Both finish later
 * and only set changed, and the next Update rebuilds the cards from all three lists. The control
 * fades in while ShowNotams is set and there is something listed, and fades out otherwise.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway.UI
{
	public class NotamsControl : Grid
    {
        /// <summary>
        /// These classes mirror the feeds' JSON; their lower-case property names are the JSON keys
        /// that Json.NET matches.
        /// </summary>
        public class TopicPoster
        {
            string _description;
            int _user_id;

            public string description { get { return _description; } set { _description = value; } }
            public int user_id { get { return _user_id; } set { _user_id = value; } }
        }

        public class Topic
        {
            private string _title;
            string _slug;
            private string _created_at;
            private bool _pinned;
            private string _excerpt;
            TopicPoster[] _posters;

            public string title { get { return _title; } set { _title = value; } }
            public string slug { get { return _slug; } set { _slug = value; } }
            public string created_at { get { return _created_at; } set { _created_at = value; } }
            public bool pinned { get { return _pinned; } set { _pinned = value; } }
            public string excerpt { get { return _excerpt; } set { _excerpt = value; } }
            public TopicPoster[] posters { get { return _posters; } set { _posters = value; } }
        }

        public class ForumUser
        {
            private int _id;
            private string _username;
            private string _avatar_template;

            public int id { get { return _id; } set { _id = value; } }
            public string username { get { return _username; } set { _username = value; } }
            public string avatar_template { get { return _avatar_template; } set { _avatar_template = value; } }
        }

        /// <summary>
        /// The users array lets a topic's first poster id be turned into a user name.
        /// </summary>
        public class ForumData
        {
            private ForumUser[] _users;
            private Topics _topic_list;

            public ForumUser[] users { get { return _users; } set { _users = value; } }
            public Topics topic_list { get { return _topic_list; } set { _topic_list = value; } }
        }

        public class Topics
        {
            private Topic[] _topics;

            public Topic[] topics { get { return _topics; } set { _topics = value; } }
        }

        ControlsListBox notamsListBox;
        float targetOpacity, opacity;

        List<Notam> announcementNotams = new List<Notam>();

        List<Notam> allNotams;

        List<Notam> eventsNotams = new List<Notam>();
        
        private string[] feedUrls;
        private bool showNotams;

        string[] excludedTitles;

        NotamsManager notamsManager;
        /// <summary>
        /// loaded makes the downloads start only once. changed is set when data arrives or fails,
        /// and is cleared by the Update that rebuilds the list. failed adds the failure text when
        /// nothing else can be shown.
        /// </summary>
        bool loaded, changed, failed;

        public event EventHandler ItemClicked;

        /// <summary>
        /// The service's notices and the forum's announcements and events (FeedUrls, in that
        /// order), pinned first, without the excluded titles; they are asked for at the first update.
        /// </summary>
        public NotamsControl()
		{
            notamsListBox = new ControlsListBox();
            AddChild(notamsListBox);
            notamsManager = NotamsManager.Instance;
            notamsManager.NotamsUpdateReceived += notamsManager_NotamsUpdateReceived;
            // Starts empty so the title filter works before ExcludedTitles is set.
            excludedTitles = new string[0];
            allNotams = new List<Notam>();
            // Starts hidden; Update fades it in.
            Opacity = 0;
		}

        private async void GetForumData()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // A null FeedUrls skips the loop and still marks the data as changed.
                    for (int i = 0; feedUrls != null && i < feedUrls.Length; i++)
                    {
                        var data = JsonConvert.DeserializeObject<ForumData>(await client.GetStringAsync(feedUrls[i]));
                        var feed = new Uri(feedUrls[i]);
                        // Each topic's link keeps the feed's scheme and host and takes /t/ plus
                        // the slug as its path, because the leading slash replaces the feed's
                        // path. The author is the user whose id matches the first poster, or null
                        // when there are no posters or no match.
                        var notams = data.topic_list.topics.Select(t => new Notam
                        {
                            Title = t.title,
                            ShortMessage = t.excerpt,
                            Pinned = t.pinned,
                            StartTime = DateTime.Parse(t.created_at),
                            URL = new Uri(feed, "/t/" + t.slug).ToString(),
                            Author = t.posters == null || t.posters.Length == 0 ? null : data.users.Where(u => u.id == t.posters[0].user_id).Select(u => u.username).FirstOrDefault(),
                        }).ToList();
                        // Feeds are read one after another. Feed 0 fills the announcements and
                        // every later feed replaces the events, so with three feeds the third one
                        // wins.
                        if (i == 0)
                            announcementNotams = notams;
                        else
                            eventsNotams = notams;
                    }
                }
                // Reached only when every feed has loaded. An exception from any request or parse
                // ends the loop, keeps the lists already assigned, and goes to LoadFailed.
                changed = true;
            }
            catch (Exception)
            {
                LoadFailed();
            }
        }

        private void LoadFailed()
        {
            failed = true;
            changed = true;
        }

        public override void Dispose()
		{
            notamsManager.NotamsUpdateReceived -= notamsManager_NotamsUpdateReceived;
            base.Dispose();
		}

		private void notamsManager_NotamsUpdateReceived(object sender, EventArgs e)
		{
            // A null list from the manager counts as a failure; the list is rebuilt either way.
            if (notamsManager.Notams == null)
                LoadFailed();
            changed = true;
		}

		/// <summary>
		/// Puts the notices in the list, on the game's thread.
		/// </summary>
		private void ShowNotamsInternal()
		{
            // Manager notices come first, then announcements, then events. Titles are compared
            // upper-cased against ExcludedTitles, and untitled notices are kept. Because the sort
            // is stable, pinned notices move to the top in their earlier order.
            allNotams = (notamsManager.Notams ?? new Notam[0]).Concat(announcementNotams).Concat(eventsNotams)
                .Where(n => n.Title == null || !excludedTitles.Contains(n.Title.ToUpper()))
                .OrderByDescending(n => n.Pinned).ToList();
            notamsListBox.ItemsSource = null;
            foreach (Notam notam in allNotams)
            {
                var item = new NotamItemControl(notam);
                // The loop variable is fresh on each pass, so each card raises ItemClicked with
                // its own notice as the sender.
                item.Tapped += (sender, e) => ItemClicked?.Invoke(notam, EventArgs.Empty);
                notamsListBox.AddChild(item);
            }
            // The failure text shows only when nothing at all could be listed.
            if (allNotams.Count == 0 && failed)
                notamsListBox.AddChild(new TextBlock { Text = Strings.NotamsFailed, Height = 60, TextWrapping = Framework.Threading.TextWrapping.Wrap });
		}

        public override void Update(float p)
		{
            if (!loaded)
            {
                loaded = true;
                notamsManager.Update();
                GetForumData();
            }
            if (changed)
            {
                changed = false;
                ShowNotamsInternal();
            }
            base.Update(p);
            // Fully visible only when shown and there is at least one card.
            targetOpacity = showNotams && notamsListBox.Children.Count > 0 ? 1 : 0;
            // Moves opacity toward the target at 2 per second of p. From 0 with p at 0.1 it
            // reaches 0.2, and it reaches 1 after half a second; at the target the sign is 0, so
            // it stays there.
            opacity = MathHelper.Clamp(opacity + Math.Sign(targetOpacity - opacity) * p * 2, 0, 1);
            Opacity = opacity;
		}

		public string[] FeedUrls
		{
			set { feedUrls = value; }
		}

		public bool ShowNotams
		{
			set
			{
                showNotams = value;
			}
		}

		public string[] ExcludedTitles
		{
			set
			{
				// Kept upper-cased so that the filter's ToUpper comparison ignores case.
				excludedTitles = new string[value.Length];

				for (int i = 0; i < value.Length; i++)
				{
					excludedTitles[i] = value[i].ToUpper();
				}
			}
		}
	}
}
