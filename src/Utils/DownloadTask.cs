#region Using directives

using System;

#endregion

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// Defines a task being used for the current download.
    /// </summary>
    public class DownloadTask
    {

        #region [--- Private fields ---]

        /// <summary>
        /// URL of the file
        /// </summary>
        private string url;

        /// <summary>
        /// Location file is to be saved.
        /// </summary>
        private string tempFilename;

        /// <summary>
        /// Current download percentage. Adjusted throughout the download lifecyle (0 to 100)
        /// </summary>
        private int percentage;


        /// <summary>
        /// The total amount of bytes to receive.
        /// </summary>
        private long totalBytesToReceive;

        /// <summary>
        /// Number of bytes received.
        /// </summary>
        private long bytesReceived;

        /// <summary>
        /// The status of the download.
        /// </summary>
        private PackageStatus status;

        /// <summary>
        /// The package.
        /// </summary>
        private PackageManifest package;

        /// <summary>
        /// The parent request package.
        /// </summary>
        private PackageManifest parentRequestPackage;
        #endregion



        #region [--- Public Properties ---]



        /// <summary>
        /// Gets or sets the URL of the download task.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// Gets or sets the temp filename of the download task.
        /// </summary>
        /// <value>
        /// The temp filename.
        /// </value>
        public string TempFilename
        {
            get { return tempFilename; }
            set { tempFilename = value; }
        }

        /// <summary>
        /// Gets or sets the unique ID of the download task, so it can be tracked throughout the download.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public Guid ID
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>
        /// The percentage.
        /// </value>
        public int Percentage
        {
            get { return percentage; }
            set { percentage = value; }
        }

        /// <summary>
        /// Gets or sets the length of the content.
        /// </summary>
        /// <value>
        /// The length of the content.
        /// </value>
        public long TotalBytesToReceive
        {
            get { return totalBytesToReceive; }
            set { totalBytesToReceive = value; }
        }

        /// <summary>
        /// Gets or sets the bytes received.
        /// </summary>
        /// <value>
        /// The bytes received.
        /// </value>
        public long BytesReceived
        {
            get { return bytesReceived; }
            set { bytesReceived = value; }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public PackageStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Gets or sets the package.
        /// </summary>
        /// <value>
        /// The package.
        /// </value>
        public PackageManifest Package
        {
            get { return package; }
            set { package = value; }
        }


        /// <summary>
        /// Gets or sets the parent request package.
        /// </summary>
        /// <value>
        /// The parent request package.
        /// </value>
        public PackageManifest ParentRequestingPackage
        {
            get { return parentRequestPackage; }
            set { parentRequestPackage = value; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadTask"/> class.
        /// </summary>
        public DownloadTask()
        {

        }


        #endregion

    }
}
