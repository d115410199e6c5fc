using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Persistent_Data.Cloud;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Service used to sync the user logbook with the cloud.
	/// </summary>
	public static class LogbookService
	{
		/// <summary>
		/// Subscribes once per app domain to upload events and prepares the post-upload
		/// continuation.
		/// </summary>
		static LogbookService()
		{
			CloudService.FlightUploadedSuccessfully += CloudService_FlightUploadedSuccessfully;
			CloudUploadCallback();
		}

		private static Action uploadCallback;
		private static Action<Task<bool>> cloudUploadCallback;

		/// <summary>
		/// Does nothing until UploadEntries has set uploadCallback.
		/// </summary>
		private static void CloudService_FlightUploadedSuccessfully(object sender, FlightUploadedEventArgs e)
		{
			if (uploadCallback != null)
			{
				// First, send the logbook entry to the cloud
				SaveLogBookEntry entry = new SaveLogBookEntry(e.Logbook);
				entry.UploadAsync().ContinueWith(cloudUploadCallback);
			}
		}

		/// <summary>
		/// Start the operation of uploading the last logbook entry to the cloud.
		/// </summary>
		public static void UploadEntries()
		{
			// Only stores the sync routine: it runs once the flight's upload has succeeded.
			uploadCallback = async delegate
			{
				// Get all entries in the user's logbook
				List<LogBookEntry> entries = LogbookManager.Entries;

				// If there are no entries, just return
				if (!entries.Any())
				{
					return;
				}

				// Create comparer for removing duplicated entries
				DistinctLogbookEntryComparer comparer = new DistinctLogbookEntryComparer();

				// Get only the unique entries in the logbook
				IEnumerable<LogBookEntry> uniqueEntries = entries.Distinct(comparer);

				// Now, update this list with the cloud
				GetLogBookEntries download = new GetLogBookEntries();
				IEnumerable<LogBookEntry> downloaded = await download.DownloadAsync();

				// Add not-existant entries from the logbook to the cloud
				foreach (LogBookEntry entry in uniqueEntries)
				{
					// Only entries the cloud lacks are uploaded, one at a time in logbook order.
					if (!downloaded.Contains(entry, comparer))
					{
						SaveLogBookEntry save = new SaveLogBookEntry(entry);
						await save.UploadAsync();
					}
				}

				// And the cloud's entries that this device lacks to the logbook
				List<LogBookEntry> missing = downloaded.Where(entry => !entries.Contains(entry, comparer)).ToList();
				if (missing.Any())
				{
					entries.AddRange(missing);
					LogbookManager.Save();
				}
			};
		}

		/// <summary>
		/// Counts how many landings the user has.
		/// </summary>
		public static int LandingCount
		{
			get
			{
				// Sum over an empty logbook gives 0.
				return LogbookManager.Entries.Sum(x => x.Landings);
			}
		}

		/// <summary>
		/// Total flight time of the user.
		/// </summary>
		public static double TotalTime
		{
			get
			{
				return LogbookManager.Entries.Sum(x => x.TimeSeconds);
			}
		}

		/// <summary>
		/// Duration of the longest flight of the user.
		/// </summary>
		public static double LongestFlight
		{
			get
			{
				// DefaultIfEmpty gives 0 for an empty logbook instead of letting Max throw.
				return LogbookManager.Entries.Select(x => x.TimeSeconds).DefaultIfEmpty(0).Max();
			}
		}

		#region Callbacks
		private static void CloudUploadCallback()
		{
			// A moment after the flight's entry is sent, the logbook is synced with the cloud.
			cloudUploadCallback = async delegate
			{
				await Task.Delay(3000);
				uploadCallback();
			};
		}
		#endregion

		/// <summary>
		/// Identity is date, aircraft and both airports. Landings and time are ignored.
		/// </summary>
		private class DistinctLogbookEntryComparer : IEqualityComparer<LogBookEntry>
		{
			public bool Equals(LogBookEntry x, LogBookEntry y)
			{
				return x.Date == y.Date
					&& x.AircraftModel == y.AircraftModel
					&& x.DepartingAirport == y.DepartingAirport
					&& x.DestinationAirport == y.DestinationAirport;
			}

			public int GetHashCode(LogBookEntry obj)
			{
				// The XOR of the four field hashes gives equal hashes to entries that Equals
				// treats as equal.
				int result = 0x00000000;
				result ^= obj.Date.GetHashCode();
					result ^= obj.AircraftModel.GetHashCode();
					result ^= obj.DepartingAirport.GetHashCode();
					result ^= obj.DestinationAirport.GetHashCode();

				return result;
			}
		}
	}
}
