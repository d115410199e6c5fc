using System;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// A message sent or received on an ATC frequency.
    /// </summary>
    public class MessageBase
    {
        public string CallSign { get; set; }
        public string UserID { get; set; }
        public Guid? FrequencyID { get; set; }
        /// <summary>The addressee's call sign; none for all on the frequency.</summary>
        public string To { get; set; }
        public string Text { get; set; }
    }

    public class ATCMessageReceivedEventArgs : EventArgs
    {
        public MessageBase Message { get; set; }
    }

    public class ServerStatisticsReceivedEventArgs : EventArgs
    {
    }

    public class EntityInfoUpdateListEventArgs : EventArgs
    {
        public WorldEntity[] Entities { get; set; }
    }

    public class DisconnectedEntitiesListEventArgs : EventArgs
    {
        public Guid[] Entities { get; set; }
    }

    public class TextMessageReceivedEventArgs : EventArgs
    {
    }

    public class WelcomePacketReceivedEventArgs : EventArgs
    {
    }

    public class DisconnectionEventArgs : EventArgs
    {
        /// <summary>Why the world ended the connection, e.g. the server no longer answers.</summary>
        public string Reason { get; set; }
    }

    /// <summary>
    /// The list of the messages of the ATC log.
    /// </summary>
    public class MessageEntriesListBox : ListBox
    {
    }
}
