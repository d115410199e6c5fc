using System.Collections.Generic;
using Alvatec.Io;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.Cloud;
using Alvatec.Framework;
using Alvatec.Common;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Root of the help data, used with DataContract serialization.
    /// </summary>
    [DataContract]
    public class HelpItems
    {
        HelpItem[] items;

		[DataMember]
        public HelpItem[] Items { set { items = value; } get { return items; } }
    }

    [DataContract]
    public class HelpItem
    {
        string itemName;

		[DataMember]
        public string ItemName { set { itemName = value; } get { return itemName; } }
        string image;

		[DataMember]
        public string Image { set { image = value; } get { return image; } }
        string shortText;

		[DataMember]
        public string ShortText { set { shortText = value; } get { return shortText; } }
        string text;

		[DataMember]
        public string Text { set { text = value; } get { return text; } }
        string knowledgeBaseUrl;

		[DataMember]
        public string KnowledgeBaseUrl { set { knowledgeBaseUrl = value; } get { return knowledgeBaseUrl; } }
        string wikipediaEntry;

		[DataMember]
        public string WikipediaEntry { set { wikipediaEntry = value; } get { return wikipediaEntry; } }
        string title;

		[DataMember]
        public string Title { set { title = value; } get { return title; } }
    }

    /// <summary>
    /// Static store of help items, loaded once by the type initializer before first use.
    /// </summary>
    public class HelpManager
    {
        static List<HelpItem> helpItems = new List<HelpItem>();

		public static List<HelpItem> HelpItems { set { helpItems = value; } get { return helpItems; } }

        static HelpManager()
        {
            // Load leaves the list empty, so HelpItems starts with no entries.
            Load();
        }

        private static void Load()
        {
        }

        public static void Save()
        {
        }
    }
}
