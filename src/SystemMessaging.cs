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

        /// <summary>
        /// The game's message box at the foot of the screen is the first subscriber.
        /// </summary>
        static SystemMessaging()
        {
            NewMessage += alertBox_NewMessage;
        }

        public static void Send(string message, string title, TimeSpan timeout, MessageType severity, MessageClass messageClass)
        {
            NewMessage(null, new MessageEventArgs(message, title, timeout, severity, messageClass));
        }

        public static void Send(string message, string title, TimeSpan timeout, MessageType severity)
        {
            Send(message, title, timeout, severity, MessageClass.Other);
        }

        public static void Send(string message, TimeSpan timeout, MessageType severity, MessageClass messageClass)
        {
            Send(message, null, timeout, severity, messageClass);
        }

        public static void Send(string message, TimeSpan timeout, MessageType severity)
        {
            Send(message, null, timeout, severity, MessageClass.Other);
        }

        /// <summary>
        /// Shows the message, after its title when it has one, over the page.
        /// </summary>
        private static void alertBox_NewMessage(object sender, MessageEventArgs e)
        {
            if (InfiniteRunwayGame.Instance != null)
            {
                InfiniteRunwayGame.Instance.DisplayTemporaryMessage(string.IsNullOrEmpty(e.Title) ? e.Message : e.Title + ": " + e.Message);
            }
        }
    }
}
