using System;

namespace Alvatec.InfiniteRunway
{
	public class FlightUploadedEventArgs : EventArgs
	{
		/// <summary>
		/// Settable from anywhere but readable only inside this class, because the getter is
		/// private.
		/// </summary>
		public Guid ID { set; private get; }

		public FlightUploadedEventArgs ()
		{
		}
	}

	/// <summary>
	/// Carries a user-facing message with its title, severity, display timeout and class.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		public MessageType Severity { set; private get; }

		public TimeSpan Timeout { set; private get; }

		public string Message { set; private get; }

		public string Title { set; private get; }

		public MessageClass MessageClass { set; private get; }

		public MessageEventArgs (string message, string title, TimeSpan timeout, MessageType severity, MessageClass messageClass)
		{
		}
	}
}
