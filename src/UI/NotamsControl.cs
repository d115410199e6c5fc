using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway.UI
{
	public class NotamsControl : Grid
    {
        /// <summary>
        /// The property names match the JSON keys, so Newtonsoft.Json maps them by name. Renaming a
        /// property stops that key from being read.
        /// </summary>
        public class TopicPoster
        {
            string _description;
            int _user_id;

            public string description { set { } }
            public int user_id { set { } }
        }

        /// <summary>
        /// created_at is kept as a string, not a DateTime.
        /// </summary>
        public class Topic
        {
            private string _title;
            string _slug;
            private string _created_at;
            private bool _pinned;
            private string _excerpt;
            TopicPoster[] _posters;

            public string title { set { } }
            public string slug { set { } }
            public string created_at { set { } }
            public bool pinned { set { } }
            public string excerpt { set { } }
            public TopicPoster[] posters { set { } }
        }

        public class ForumUser
        {
            private int _id;
            private string _username;
            private string _avatar_template;

            public int id { set { } }
            public string username { set { } }
            public string avatar_template { set { } }
        }

        public class ForumData
        {
            private ForumUser[] _users;
            private Topics _topic_list;

            public ForumUser[] users { set { } }
            public Topics topic_list { set { } }
        }

        public class Topics
        {
            private Topic[] _topics;

            public Topic[] topics { set { } }
        }

        ControlsListBox notamsListBox;
        float targetOpacity;

        /// <summary>
        /// Announcements and events are kept in separate lists; allNotams holds the combined set.
        /// </summary>
        List<Notam> announcmentNotams = new List<Notam>();

        List<Notam> allNotams;

        List<Notam> eventsNotams = new List<Notam>();
        
        private string[] feedUrls;
        private bool showNotams;

        string[] excludedTitles;

        public event EventHandler ItemClicked;

        public NotamsControl()
		{
		}

        /// <summary>
        /// async void, so failures cannot reach a caller. LoadFailed is there to handle them
        /// instead.
        /// </summary>
        private async void GetForumData()
        { }

        private void LoadFailed()
        { }

        public override void Dispose()
		{
		}

		private void notamsManager_NotamsUpdateReceived(object sender, EventArgs e)
		{
		}

		private void ShowNotamsInternal()
		{
		}

        public override void Update(float p)
		{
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
				// The titles are stored upper-cased so that comparisons can ignore case. A null
				// array, or a null entry in it, throws NullReferenceException here.
				excludedTitles = new string[value.Length];

				for (int i = 0; i < value.Length; i++)
				{
					// ToUpper uses the current culture, so the result can differ between device
					// locales.
					excludedTitles[i] = value[i].ToUpper();
				}
			}
		}
	}
}
