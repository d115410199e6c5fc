/*
 * Help item data kept in an XML file of the data contract, with HelpManager as the static list
 * that loads it and writes it back. HelpItems is only the root object the serializer reads and
 * writes, wrapping the items as an array.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.Framework;
using System.Runtime.Serialization;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Root object of the file; Items comes back null from a file that holds no items.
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
    /// Static store of help items, loaded once by the type initializer before first use, in the
    /// XML of their data contract: from the app data folder once saved there, else from the
    /// help that comes with the program.
    /// </summary>
    public class HelpManager
    {
        /// <summary>
        /// The copy in the app data folder, written by Save, wins over the one in the content
        /// folder.
        /// </summary>
        static readonly string FileName = Path.Combine(FileSystem.AppDataRoot, "HelpItems.xml");
        static readonly string ContentFileName = Path.Combine(FileSystem.ContentRoot, "HelpItems.xml");

        static List<HelpItem> helpItems = new List<HelpItem>();

		public static List<HelpItem> HelpItems { set { helpItems = value; } get { return helpItems; } }

        static HelpManager()
        {
            Load();
        }

        private static void Load()
        {
            string file = File.Exists(FileName) ? FileName : ContentFileName;
            // With neither file present, the list stays empty.
            if (!File.Exists(file))
                return;
            using (FileStream stream = File.OpenRead(file))
            {
                var items = (HelpItems)new DataContractSerializer(typeof(HelpItems)).ReadObject(stream);
                // A file without items leaves the list empty.
                if (items.Items != null)
                    helpItems = new List<HelpItem>(items.Items);
            }
        }

        /// <summary>
        /// Overwrites the app data copy with the whole list; from then on Load reads that copy
        /// instead of the content one.
        /// </summary>
        public static void Save()
        {
            using (FileStream stream = File.Create(FileName))
                new DataContractSerializer(typeof(HelpItems)).WriteObject(stream, new HelpItems { Items = helpItems.ToArray() });
        }
    }
}
