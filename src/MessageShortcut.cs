/*
 * Keeps one shortcut for each distinct message text sent, counting how often each has been sent so
 * that the most used come first. The manager subscribes to the ATCManager's MessageSent event when
 * it is constructed, and Destroy removes that subscription. AddMessageShortcut can also be called
 * directly with manual set to mark an entry as user-made.
 */
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway
{
    public class ShortcutEntry
    {
        private string name;
        private MessageBase message;
        private int count;
        private bool manual;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public MessageBase Message
        {
            set { message = value; }
        }

        public int Count
        {
            set { count = value; }
        }

        /// <summary>
        /// Reads the same field that Count writes.
        /// </summary>
        public int SendCount
        {
            get { return count; }
        }

        public bool Manual
        {
            set { manual = value; }
        }

        /// <summary>
        /// Reads the same field that Manual writes.
        /// </summary>
        public bool IsManual
        {
            get { return manual; }
        }
    }

    public class MessageShortcutManager
    {
        Dictionary<string, ShortcutEntry> shortcutMessages;
        private ATCManager ATCManager;

        public MessageShortcutManager(ATCManager manager)
        {
            shortcutMessages = new Dictionary<string, ShortcutEntry>();
            ATCManager = manager;
            ATCManager.MessageSent += manager_MessageSent;
        }

        /// <summary>
        /// The shortcuts made, the most sent first.
        /// </summary>
        public IEnumerable<ShortcutEntry> Shortcuts
        {
            // The order is worked out again on each enumeration; entries with equal counts keep
            // the dictionary's order.
            get { return shortcutMessages.Values.OrderByDescending(s => s.SendCount); }
        }

        public void Destroy()
        {
            ATCManager.MessageSent -= manager_MessageSent;
        }

        private void manager_MessageSent(object sender, ATCMessageReceivedEventArgs e)
        {
            AddMessageShortcut(e.Message);
        }   

        public void AddMessageShortcut(MessageBase msg, bool manual = false)
        {
            ShortcutEntry entry;
            // Keyed by the message text, so a later message with the same text keeps the first
            // message object and only raises the count. A null text throws, since a dictionary key
            // can't be null.
            if (!shortcutMessages.TryGetValue(msg.Text, out entry))
                shortcutMessages[msg.Text] = entry = new ShortcutEntry { Name = msg.Text, Message = msg };
            // The first send of a text gives a count of 1.
            entry.Count = entry.SendCount + 1;
            // Once an entry is manual it stays manual; a later automatic send doesn't clear it.
            entry.Manual = entry.IsManual || manual;
        }
    }
}
