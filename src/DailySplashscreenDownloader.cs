/*
 * Keeps the service's current promotion image on the device for the home page. DownloadFile reads
 * the global configuration, and with no image path it deletes the kept file. When the path's
 * Last() value differs from the saved PromotionDate it downloads the image; otherwise it only
 * points Filename at the file already kept. A saved download records that value as PromotionDate,
 * and setting Filename recomputes Available, which IntroPage reads.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.InfiniteRunway.Cloud;


namespace Alvatec.InfiniteRunway
{
    public static class DailySplashscreenDownloader
    {
        static bool isAvailable;
        static string filename;

        /// <summary>
        /// Whether the promotion image is on the device, to be shown.
        /// </summary>
        public static bool Available 
        {
            get { return isAvailable; }
            set 
            {
                isAvailable = value;
            }
        }

        public static async void DownloadFile()
        {
            GlobalConfiguration data = (await InfiniteFlightCloudService.GlobalConfig); 
            
            if (data.PromotionImagePath == null)
            { 
                DeleteFile();
                return;
            }

            // The path's Last() value names the kept file and is saved as PromotionDate, so an
            // unchanged value skips the download.
            if(data.PromotionImagePath.Last()!=LocalSettings.Instance.PromotionDate)
            {
                try
                {
                    filename = data.PromotionImagePath.Last();
                    var webClient = new WebClient();
                    webClient.OpenReadAsync(new Uri(data.PromotionImagePath));
                    webClient.OpenReadCompleted += DownloadFileCompleted;
                }
                
                catch (Exception ex)
                {
                    MessageBox.Show("WEBCLIENT", ex.ToString());
                }
            }
            else
                Filename = data.PromotionImagePath.Last();
        }

        /// <summary>
        /// Removes the kept image: there is no promotion to show.
        /// </summary>
        public static void DeleteFile()
        {
            // Path combines with filename, so it is only built when a name is set.
            if (filename != null && File.Exists(Path))
                File.Delete(Path);
            LocalSettings.Instance.PromotionDate = null;
            Filename = null;
        }

        private static void DownloadFileCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // The downloaded stream is copied to Path, and File.Create replaces any file
                // already there.
                using (var file = File.Create(Path))
                    e.Result.CopyTo(file);
                // PromotionDate is saved only after the file is written, so after a failed
                // download the next DownloadFile tries again.
                LocalSettings.Instance.PromotionDate = filename;
                Filename = filename;
            }
            else
            {
                DeleteFile();
            }
        }

        /// <summary>
        /// The name of the image kept on the device; it is available when that file is there.
        /// </summary>
        public static string Filename
        {
            set 
            {
                filename = value;
                // The && stops before Path when value is null, because Path.Combine does not
                // accept a null part.
                Available = value != null && File.Exists(Path);
            }
        }

        /// <summary>
        /// Where the image is kept.
        /// </summary>
        public static string Path
        {
            get { return System.IO.Path.Combine(FileSystem.AppDataRoot, filename); }
        }
    }
}
