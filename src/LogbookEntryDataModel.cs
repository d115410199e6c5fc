
/*
 * Wraps one logbook entry and exposes its fields as display strings: date, aircraft, airports, and
 * day, night and total time.
 */
namespace Alvatec.InfiniteRunway
{
	public class LogbookEntryDataModel
	{
		LogBookEntry entry;

		public LogbookEntryDataModel(LogBookEntry entry)
		{
			this.entry = entry;
		}

		public LogBookEntry Entry
		{
			get { return entry; }
			set { entry = value; }
		}

		public string Date { get { return entry.Date.ToString("yyyy-MM-dd HH:mm"); } }

		public string Airplane { get { return entry.AircraftModel; } }

		public string From { get { return entry.DepartingAirport; } }

		public string To { get { return entry.DestinationAirport; } }

		/// <summary>
		/// Day time is total minus night: 5400 seconds total with 1800 of night gives "1:00:00".
		/// </summary>
		public string DayTime { get { return Hours(entry.TimeSeconds - entry.NightSeconds); } }

		public string NightTime { get { return Hours(entry.NightSeconds); } }

		public string TotalTime { get { return Hours(entry.TimeSeconds); } }

		/// <summary>
		/// Seconds as hours, minutes and seconds, e.g. 5415 as "1:30:15".
		/// </summary>
		public static string Hours(double seconds)
		{
			return string.Format("{0}:{1:00}:{2:00}", (int)(seconds / 3600), (int)(seconds % 3600 / 60), (int)(seconds % 60));
		}
	}
}
