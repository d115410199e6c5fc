using System;
using System.Collections.Generic;
using System.IO;
using Alvatec.Framework;
using Newtonsoft.Json;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// One flight of the user's logbook: when it started, the aircraft, where it started and
	/// ended, how long it lasted (of which at night) and how many landings it had.
	/// </summary>
	public class LogBookEntry
	{
		public DateTime Date { get; set; }

		public string AircraftModel { get; set; }

		public string DepartingAirport { get; set; }

		public string DestinationAirport { get; set; }

		public int Landings { get; set; }

		public double TimeSeconds { get; set; }

		public double NightSeconds { get; set; }
	}

	/// <summary>
	/// The logbook kept on this device, in a file of the app's data.
	/// </summary>
	public static class LogbookManager
	{
		private const string LogbookFilename = "Logbook.json";

		private static List<LogBookEntry> entries;

		private static string LogbookPath
		{
			get { return Path.Combine(FileSystem.AppDataRoot, LogbookFilename); }
		}

		/// <summary>
		/// The flights, oldest first; read from the file the first time.
		/// </summary>
		public static List<LogBookEntry> Entries
		{
			get
			{
				if (entries == null)
					entries = File.Exists(LogbookPath) ? JsonConvert.DeserializeObject<List<LogBookEntry>>(File.ReadAllText(LogbookPath)) : new List<LogBookEntry>();
				return entries;
			}
		}

		/// <summary>
		/// Keeps a flight: it is added and the logbook saved.
		/// </summary>
		public static void AddEntry(LogBookEntry entry)
		{
			Entries.Add(entry);
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(FileSystem.AppDataRoot);
			File.WriteAllText(LogbookPath, JsonConvert.SerializeObject(Entries));
		}
	}
}
