using System;
using System.Threading;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// A message shown to the user, with a severity and a timeout after which it is treated as
    /// expired.
    /// </summary>
    public class MessageItem
    {
        /// <summary>
        /// The message.
        /// </summary>
        private string _message;

        /// <summary>
        /// The severity of the message.
        /// </summary>
        private MessageType _severity;

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        public TimeSpan Timeout
        {
            set { }
        }

        public string Message
        {
            set { }
        }

        /// <summary>
        /// Gets or sets the severity.
        /// </summary>
        /// <value>
        /// The severity.
        /// </value>
        public MessageType Severity
        {
            set { }
        }

        /// <summary>
        /// Gets a value indicating whether this message HasTimedOut.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has timed out; otherwise, <c>false</c>.
        /// </value>
        public bool HasTimedOut { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageItem"/> class.
        /// </summary>
        public MessageItem()
        {
            
        }

        /// <summary>
        /// Resets the timeout.
        /// </summary>
        internal void ResetTimeout()
        {
        
        }
    }
}
