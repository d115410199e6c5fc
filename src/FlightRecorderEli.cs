/*
 * Two event-argument types: one holds an uploaded flight's id and logbook entry, filled in through
 * setters after the empty constructor; the other holds a message with title, severity, timeout and
 * class.
 */
using System;

namespace Alvatec.InfiniteRunway
{
	public class FlightUploadedEventArgs : EventArgs
	{
		/// <summary>
		/// The uploaded flight's id.
		/// </summary>
		public Guid ID { set; get; }

		/// <summary>
		/// The logbook entry of the flight.
		/// </summary>
		public LogBookEntry Logbook { set; get; }

		public FlightUploadedEventArgs ()
		{
		}
	}

	public class MessageEventArgs : EventArgs
	{
		public MessageType Severity { set; get; }

		public TimeSpan Timeout { set; get; }

		public string Message { set; get; }

		public string Title { set; get; }

		public MessageClass MessageClass { set; get; }

		/// <summary>
		/// Copies each argument unchecked into its settable property, so a null message or title
		/// passes through as is.
		/// </summary>
		public MessageEventArgs (string message, string title, TimeSpan timeout, MessageType severity, MessageClass messageClass)
		{
			Message = message;
			Title = title;
			Timeout = timeout;
			Severity = severity;
			MessageClass = messageClass;
		}
	}
}
