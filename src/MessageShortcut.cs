using System.Collections.Generic;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A stored message shortcut with its send count; Manual marks one the user added.
    /// </summary>
    public class ShortcutEntry
    {
        private string name;
        private MessageBase message;
        private int count;
        private bool manual;

        public string Name
        {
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

        public bool Manual
        {
            set { manual = value; }
        }
    }

    /// <summary>
    /// Records sent messages as shortcuts, keyed by name.
    /// </summary>
    public class MessageShortcutManager
    {
        Dictionary<string, ShortcutEntry> shortcutMessages;
        private ATCManager ATCManager;

        /// <summary>
        /// Takes the manager whose sent messages feed the shortcuts.
        /// </summary>
        public MessageShortcutManager(ATCManager manager)
        {
        }

        /// <summary>
        /// Call when done with this manager, before dropping it.
        /// </summary>
        public void Destroy()
        {

        }

        private void manager_MessageSent(object sender, ATCMessageReceivedEventArgs e)
        {

        }   

        /// <summary>
        /// manual defaults to false, which marks an automatic entry.
        /// </summary>
        public void AddMessageShortcut(MessageBase msg, bool manual = false)
        {
        }
    }
}
