using System;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// A message sent or received on an ATC frequency.
    /// </summary>
    public class MessageBase
    {
    }

    public class ATCMessageReceivedEventArgs : EventArgs
    {
    }

    public class ServerStatisticsReceivedEventArgs : EventArgs
    {
    }

    public class EntityInfoUpdateListEventArgs : EventArgs
    {
    }

    public class DisconnectedEntitiesListEventArgs : EventArgs
    {
    }

    public class TextMessageReceivedEventArgs : EventArgs
    {
    }

    public class WelcomePacketReceivedEventArgs : EventArgs
    {
    }

    public class DisconnectionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The list of the messages of the ATC log.
    /// </summary>
    public class MessageEntriesListBox : ListBox
    {
    }
}
