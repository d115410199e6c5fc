using System;

namespace Alvatec.InfiniteRunway.Utils
{
	/// <summary>
	/// What a package holds. The kinds come with the package downloads.
	/// </summary>
	public enum PackageType
	{
	}

	/// <summary>
	/// Where a download task stands. The states come with the package downloads.
	/// </summary>
	public enum PackageStatus
	{
	}

	/// <summary>
	/// Carries a failed package download: the manifest and a message for the failure.
	/// </summary>
	public class PackageDownloadFailedEventArgs: EventArgs
	{
		public PackageDownloadFailedEventArgs (PackageManifest package, string message)
		{
		}

		public string Message { set; private get; }

		public PackageManifest Package { set; private get; }
	}

	/// <summary>
	/// Carries the manifest of a package whose download finished.
	/// </summary>
	public class PackageDownloadCompletedEventArgs: EventArgs
	{
		public PackageDownloadCompletedEventArgs (PackageManifest package)
		{
		}

		public PackageManifest Package { set; private get; }
	}
}
