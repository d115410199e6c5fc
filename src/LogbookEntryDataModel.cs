using InfiniteFlight;
using InfiniteFlight.DataTypes;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Wraps one LogBookEntry and exposes its fields as strings for a list row.
	/// </summary>
	public class LogbookEntryDataModel
	{
		LogBookEntry entry;

		public LogBookEntry Entry
		{
			set { }
		}

		/// <summary>
		/// Read-only strings, each produced from the wrapped entry.
		/// </summary>
		public string Date { get; }

		public string Airplane { get; }

		public string From { get; }

		public string To { get; }

		public string DayTime { get; }

		public string NightTime { get; }

		public string TotalTime { get; }
	}
}
