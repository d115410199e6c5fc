using System;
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

        public static bool Available 
        {
            set 
            {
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

            if(data.PromotionImagePath.Last()!=LocalSettings.Instance.PromotionDate)
            {
                try
                {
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

        public static void DeleteFile()
        {
        }

        private static void DownloadFileCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                LocalSettings.Instance.PromotionDate = filename;
            }
            else
            {
                DeleteFile();
            }
        }

        public static string Filename
        {
            set 
            {
            }
        }
    }
}
