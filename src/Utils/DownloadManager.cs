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
        public PackageManifest[] Packages { get; private set; }

        /// <summary>
        /// The one download manager of the program.
        /// </summary>
        public static DownloadManager Instance { get; } = new DownloadManager();

        /// <summary>
        /// The download in progress; a task set here is queued, and starts when none runs.
        /// </summary>
        public DownloadTask CurrentTask
        {
            get { return currentTask; }
            set { value.Status = PackageStatus.Queued; tasks.Enqueue(value); Update(); }
        }

        public DownloadManager()
        {
            tasks = new Queue<DownloadTask>();
            pendingThumbnailRequests = new Dictionary<string, bool>();
            packageListFile = Path.Combine(FileSystem.DocumentsRoot, "packages.json");
        }

        #endregion

        #region [---Package List---]

        /// <summary>
        /// Downloads a new package list.
        /// </summary>
        public void RefreshPackages()
        {
            var client = new WebClient();
            client.OpenReadCompleted += PackageListOpenReadCompleted;
            client.OpenReadAsync(new Uri(Core.Utils.Settings.ServerAddress(ServerUrl + "packages.json")));
        }


        /// <summary>
        /// Saves the local packages.json to disk for easy alteration later
        /// </summary>
        private void SavePackageListToDisk()
        {
            using (var stream = File.Create(packageListFile))
                new DataContractJsonSerializer(typeof(PackagesManifest)).WriteObject(stream, localPackageList);
        }

        /// <summary>
        /// Processes the package list and prepares it for download / refresh.
        /// </summary>
        private void ProcessPackageList()
        {
            foreach (var package in localPackageList.Packages)
                package.Available = package.Files != null && package.Files.All(f => File.Exists(Path.Combine(FileSystem.DocumentsRoot, packageRoot, package.Destination ?? "", f)));
            Packages = localPackageList.Packages;
        }

        /// <summary>
        /// Called when packages list has been completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OpenReadCompletedEventArgs" /> instance containing the event data.</param>
        private void PackageListOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                OnError(e.Error.GetBaseException().Message, null);
                return;
            }
            using (e.Result)
                localPackageList = (PackagesManifest)new DataContractJsonSerializer(typeof(PackagesManifest)).ReadObject(e.Result);
            SavePackageListToDisk();
            ProcessPackageList();
        }


        #endregion

        #region [---Public Methods---]
        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public void CreateDirectory(string directory)
        {
            Directory.CreateDirectory(directory);
        }


        /// <summary>
        /// Removes the package from the system including its thumbnail
        /// </summary>
        /// <param name="package">The package.</param>
        public void RemovePackage(PackageManifest package)
        {
            foreach (string file in package.Files ?? new string[0])
                File.Delete(Path.Combine(FileSystem.DocumentsRoot, packageRoot, package.Destination ?? "", file));
            package.Available = false;
        }


        /// <summary>
        /// Updates this instance.
        /// </summary>
        public void Update()
        {
            if (currentTask == null && tasks.Count > 0)
                StartTask(tasks.Dequeue());
        }

        #endregion



        #region [---Private Methods---]

        /// <summary>
        /// Starts the task.
        /// </summary>
        /// <param name="task">The task.</param>
        private void StartTask(DownloadTask task)
        {
            currentTask = task;
            task.Status = PackageStatus.Downloading;
            TempFile = task.TempFilename = Path.GetTempFileName();
            var client = new WebClient();
            client.DownloadProgressChanged += client_DownloadProgressChanged;
            client.DownloadFileCompleted += HandleDownloadFileCompleted;
            client.DownloadFileAsync(new Uri(task.Url), TempFile, task);
        }

        /// <summary>
        /// Deletes the temporary file.
        /// </summary>
        private void DeleteTempFile()
        {
            if (TempFile != null)
                File.Delete(TempFile);
            TempFile = null;
        }

        /// <summary>
        /// Handles the completion of a file download.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AsyncCompletedEventArgs" /> instance containing the event data.</param>
        private void HandleDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var task = (DownloadTask)e.UserState;
            try
            {
                if (e.Error != null)
                    throw e.Error;
                task.Status = PackageStatus.Installing;
                using (var stream = File.OpenRead(TempFile))
                    InstallPackage(stream);
            }
            catch (Exception error)
            {
                DeleteTempFile();
                OnError(error.GetBaseException().Message, task.Package);
                return;
            }
            DeleteTempFile();
            task.Status = PackageStatus.Completed;
            task.Percentage = 100;
            currentTask = null;
            PackageDownloadCompleted(this, new PackageDownloadCompletedEventArgs(task.Package));
            Update();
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
            var task = (DownloadTask)e.UserState;
            task.Percentage = e.ProgressPercentage;
            task.BytesReceived = e.BytesReceived;
            task.TotalBytesToReceive = e.TotalBytesToReceive;
        }

        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <param name="message">The message.</param>
        private void OnError(string message, PackageManifest package)
        {
            if (currentTask != null && currentTask.Package == package)
            {
                currentTask.Status = PackageStatus.Failed;
                currentTask = null;
            }
            PackageDownloadFailed(this, new PackageDownloadFailedEventArgs(package, message));
            Update();
        }

        /// <summary>
        /// Installs the file in the zip to the application.
        /// </summary>
        /// <param name="zipOutput">The zip output.</param>
        private void InstallPackage(Stream zipOutput)
        {
            string destination = Path.Combine(FileSystem.DocumentsRoot, packageRoot, currentTask.Package.Destination ?? "");
            CreateDirectory(destination);
            using (var zip = new ZipArchive(zipOutput))
                zip.ExtractToDirectory(destination, true);
        }

        #endregion


        /// <summary>
        /// Requests a texture download, if the texture already exists no download will be performed.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="filename">The filename.</param>
        public void RequestThumbnail(PackageManifest package, string texturePrefix, string filename, System.Action completed)
        {
            string location = Path.Combine(FileSystem.DocumentsRoot, packageRoot, filename);
            if (File.Exists(location))
            {
                completed();
                return;
            }
            if (pendingThumbnailRequests.ContainsKey(filename))
                return;
            pendingThumbnailRequests[filename] = true;
            DownloadFile(Core.Utils.Settings.ServerAddress(ServerUrl + texturePrefix + filename), location, () =>
            {
                pendingThumbnailRequests.Remove(filename);
                completed();
            });
        }

        /// <summary>
        /// Starts a download for the specified URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="location">The output file location.</param>
        protected void DownloadFile(string url, string location, System.Action completed)
        {
            var client = new WebClient();
            client.OpenReadCompleted += DownloadFileCompleted;
            client.OpenReadAsync(new Uri(url), new DownloadFileUserData { Location = location, Completed = completed });
        }

        /// <summary>
        /// Downloads the file completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OpenReadCompletedEventArgs" /> instance containing the event data.</param>
        private void DownloadFileCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            var data = (DownloadFileUserData)e.UserState;
            if (e.Error != null)
            {
                OnError(e.Error.GetBaseException().Message, null);
                return;
            }
            CreateDirectory(Path.GetDirectoryName(data.Location));
            using (e.Result)
            using (var file = File.Create(data.Location))
                e.Result.CopyTo(file);
            data.Completed();
        }


        private class DownloadFileUserData
        {

            private string _location;

            private System.Action _completed;
            


            public string Location
            {
                get { return _location; }
                set { _location = value; }
            }


            public System.Action Completed
            {
                get { return _completed; }
                set { _completed = value; }
            }
        }
    }
}
