using System;

namespace Alvatec.InfiniteRunway.Utils
{
	/// <summary>
	/// What a package holds. The kinds come with the package downloads.
	/// </summary>
	public enum PackageType
	{
		Aircraft,
		Scenery,
		Missions,
	}

	/// <summary>
	/// Where a download task stands. The states come with the package downloads.
	/// </summary>
	public enum PackageStatus
	{
		Queued,
		Downloading,
		Installing,
		Completed,
		Failed,
	}

	/// <summary>
	/// Carries a failed package download: the manifest and a message for the failure.
	/// </summary>
	public class PackageDownloadFailedEventArgs: EventArgs
	{
		public PackageDownloadFailedEventArgs (PackageManifest package, string message)
		{
			Package = package;
			Message = message;
		}

		public string Message { set; get; }

		public PackageManifest Package { set; get; }
	}

	/// <summary>
	/// Carries the manifest of a package whose download finished.
	/// </summary>
	public class PackageDownloadCompletedEventArgs: EventArgs
	{
		public PackageDownloadCompletedEventArgs (PackageManifest package)
		{
			Package = package;
		}

		public PackageManifest Package { set; get; }
	}
}
