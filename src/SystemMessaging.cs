using System;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Allows messages to be sent to the user.
    /// </summary>
    public static class SystemMessaging
    {
        /// <summary>
        /// Raised for each message sent to the user. Subscribers display it.
        /// </summary>
        public static event EventHandler<MessageEventArgs> NewMessage;

        public static void Send(string message, string title, TimeSpan timeout, MessageType severity, MessageClass messageClass)
        {

        }

        public static void Send(string message, string title, TimeSpan timeout, MessageType severity)
        {

        }

        public static void Send(string message, TimeSpan timeout, MessageType severity, MessageClass messageClass)
        {

        }

        public static void Send(string message, TimeSpan timeout, MessageType severity)
        {

        }

        private static void alertBox_NewMessage(object sender, MessageEventArgs e)
        {

        }
    }
}
