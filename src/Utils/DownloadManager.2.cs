#region Using directives

using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Collections;
using System.Timers;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using InfiniteFlight;
using ProtoBuf;

#endregion

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// Download manager provides the ability to download remote packages and make them available for loading in game. 
    /// This class has the potential to be re-used for alternative projects. Main downloading thread.
    /// </summary>
    public class DownloadManager
    {
        #region [---Variables---]

        public const string ServerUrl = "http://packages.example/data/2016.06/";

        /// <summary>
        /// The package list file stored on disk.
        /// </summary>
        private string packageListFile;

        /// <summary>
        /// Tasks pending to run on this thread.
        /// </summary>
        private Queue<DownloadTask> tasks;

        /// <summary>
        /// Current list of packages available on disk.
        /// </summary>
        private PackagesManifest localPackageList;


        /// <summary>
        /// The current temporary download file location.
        /// </summary>
        public static string TempFile;


        /// <summary>
        /// The current platform.
        /// </summary>
        private InfiniteFlight.DataTypes.PlatformID platform;


        /// <summary>
        /// Defines whether a thumbnail request is pending for each file.
        /// </summary>
        private Dictionary<string, bool> pendingThumbnailRequests;

        /// <summary>
        /// Installed package files are placed under this root folder.
        /// </summary>
        private const string packageRoot = "Content";

        //Events
        public event EventHandler<PackageDownloadFailedEventArgs> PackageDownloadFailed = delegate { };
        /// <summary>
        /// Both download events start with an empty handler, so they can be raised even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<PackageDownloadCompletedEventArgs> PackageDownloadCompleted = delegate { };


        /// <summary>
        /// The download that is in progress. The tasks queue holds the ones still waiting.
        /// </summary>
        private DownloadTask currentTask;


        #endregion

        #region [---Properties---]

        /// <summary>
        /// Gets the packages.
        /// </summary>
        /// <value>
        /// The packages.
        /// </value>
        public PackageManifest[] Packages { get; }



        public DownloadTask CurrentTask
        {
            set { }
        }

        #endregion

        #region [---Package List---]

        /// <summary>
        /// Downloads a new package list.
        /// </summary>
        public void RefreshPackages()
        {

        }


        /// <summary>
        /// Saves the local packages.json to disk for easy alteration later
        /// </summary>
        private void SavePackageListToDisk()
        {

        }

        /// <summary>
        /// Processes the package list and prepares it for download / refresh.
        /// </summary>
        private void ProcessPackageList()
        {

        }

        /// <summary>
        /// Called when packages list has been completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OpenReadCompletedEventArgs" /> instance containing the event data.</param>
        private void PackageListOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {

        }


        #endregion

        #region [---Public Methods---]
        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public void CreateDirectory(string directory)
        {

        }


        /// <summary>
        /// Removes the package from the system including its thumbnail
        /// </summary>
        /// <param name="package">The package.</param>
        public void RemovePackage(PackageManifest package)
        {

        }


        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {

        }

        #endregion



        #region [---Private Methods---]

        /// <summary>
        /// Starts the task.
        /// </summary>
        /// <param name="task">The task.</param>
        private void StartTask(DownloadTask task)
        {

        }

        /// <summary>
        /// Deletes the temporary file.
        /// </summary>
        private void DeleteTempFile()
        {

        }

        /// <summary>
        /// Handles the completion of a file download.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AsyncCompletedEventArgs" /> instance containing the event data.</param>
        private void HandleDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

        }


        /// <summary>
        /// Downloads the data completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DownloadDataCompletedEventArgs" /> instance containing the event data.</param>
        private void client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Downloads the progress changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DownloadProgressChangedEventArgs" /> instance containing the event data.</param>
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <param name="message">The message.</param>
        private void OnError(string message, PackageManifest package)
        {

        }

        /// <summary>
        /// Installs the file in the zip to the application.
        /// </summary>
        /// <param name="zipOutput">The zip output.</param>
        private void InstallPackage(Stream zipOutput)
        {

        }

        #endregion


        /// <summary>
        /// Requests a texture download, if the texture already exists no download will be performed.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="filename">The filename.</param>
        public void RequestThumbnail(PackageManifest package, string texturePrefix, string filename, System.Action completed)
        {

        }

        /// <summary>
        /// Starts a download for the specified URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="location">The output file location.</param>
        protected void DownloadFile(string url, string location, System.Action completed)
        {
         
        }

        /// <summary>
        /// Downloads the file completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OpenReadCompletedEventArgs" /> instance containing the event data.</param>
        private void DownloadFileCompleted(object sender, OpenReadCompletedEventArgs e)
        {

        }


        private class DownloadFileUserData
        {

            private string _location;

            private System.Action _completed;
            


            public string Location
            {
                set { }
            }


            public System.Action Completed
            {
                set { }
            }
        }
    }
}
