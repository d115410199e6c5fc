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

		/// <summary>
		/// Where the flight started, in degrees.
		/// </summary>
		public double StartLatitude { get; set; }

		public double StartLongitude { get; set; }

		/// <summary>
		/// A place as its latitude and longitude, e.g. "37.61N 122.36W".
		/// </summary>
		public static string PlaceName(Coordinate place)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}{1} {2:0.00}{3}", Math.Abs(place.Latitude), place.Latitude < 0 ? "S" : "N", Math.Abs(place.Longitude), place.Longitude < 0 ? "W" : "E");
		}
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

namespace Alvatec.InfiniteRunway.Persistent_Data.Cloud
{
	using Alvatec.InfiniteRunway.Cloud;

	/// <summary>
	/// Sends one flight of the logbook to the signed-in user's cloud logbook.
	/// </summary>
	public class SaveLogBookEntry
	{
		private readonly LogBookEntry entry;

		public SaveLogBookEntry(LogBookEntry entry)
		{
			this.entry = entry;
		}

		/// <summary>
		/// True once the cloud has the flight.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> UploadAsync()
		{
			var aircraft = AircraftManager.Instance == null || AircraftManager.Instance.Aircrafts == null ? null : AircraftManager.Instance.Aircrafts.Find(a => a.Name == entry.AircraftModel);
			await InfiniteFlightCloudService.MobileService.GetTable<LogbookEntry>().InsertAsync(new LogbookEntry
			{
				Date = entry.Date, AircraftID = aircraft == null ? Guid.Empty : aircraft.ID, OriginAirport = entry.DepartingAirport, DestinationAirport = entry.DestinationAirport,
				TotalTime = entry.TimeSeconds, NightTime = entry.NightSeconds, DayTime = entry.TimeSeconds - entry.NightSeconds, LandingCount = entry.Landings, UserID = AuthenticationManager.UserId,
			});
			return true;
		}
	}

	/// <summary>
	/// Reads the signed-in user's cloud logbook.
	/// </summary>
	public class GetLogBookEntries
	{
		public async System.Threading.Tasks.Task<IEnumerable<LogBookEntry>> DownloadAsync()
		{
			string user = AuthenticationManager.UserId;
			var rows = await InfiniteFlightCloudService.MobileService.GetTable<LogbookEntry>().Where(e => e.UserID == user).ToListAsync();
			var aircrafts = AircraftManager.Instance == null ? null : AircraftManager.Instance.Aircrafts;
			return rows.ConvertAll(row =>
			{
				var aircraft = aircrafts == null ? null : aircrafts.Find(a => a.ID == row.AircraftID);
				return new LogBookEntry
				{
					Date = row.Date, AircraftModel = aircraft == null ? row.AircraftID.ToString() : aircraft.Name, DepartingAirport = row.OriginAirport,
					DestinationAirport = row.DestinationAirport, Landings = row.LandingCount, TimeSeconds = row.TotalTime, NightSeconds = row.NightTime,
				};
			});
		}
	}
}
