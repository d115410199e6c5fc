using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Downloads a file of the game's package host into the documents (an archive is unpacked into
    /// the folder of its name when asked) and raises DownloadingDidComplete once it is there. A
    /// failed download is shown on the page; Back returns to the page before.
    /// </summary>
    public class DownloadPage : PageBase
    {
        readonly string path;
        readonly bool unpack;
        readonly TextBlock statusText = new TextBlock { TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center, TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, Margin = new Margin(40, 40, 40, 120) };
        Task download;
        bool finished;
        /// <summary>
        /// How much of the file has come, in percent; -1 while its size is not known.
        /// </summary>
        int percentage = -1;

        public event Action DownloadingDidComplete = delegate { };

        public DownloadPage(string path, bool unpack)
        {
            this.path = path;
            this.unpack = unpack;
            var backButton = new Button(Strings.Back, false) { Width = 150, Height = 75, Margin = new Margin(20, 20), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.AddChild(statusText);
            mainGrid.AddChild(backButton);
        }

        /// <summary>
        /// Starts the download the first time the page is shown.
        /// </summary>
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            if (download != null)
                return;
            statusText.Text = string.Format(Strings.DownloadingFile, Path.GetFileName(path));
            download = Download();
        }

        async Task Download()
        {
            using (var client = new HttpClient())
            using (var response = await client.GetAsync(Core.Utils.Settings.ServerAddress(Utils.DownloadManager.ServerUrl + path.Replace('\\', '/')), HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? -1;
                var received = new MemoryStream();
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        received.Write(buffer, 0, read);
                        if (total > 0)
                            percentage = (int)(received.Length * 100 / total);
                    }
                }
                byte[] data = received.ToArray();
                if (unpack)
                    ZipFile.ExtractToDirectory(new MemoryStream(data), Path.Combine(FileSystem.DocumentsRoot, Path.GetFileNameWithoutExtension(path)), true);
                else
                    File.WriteAllBytes(Path.Combine(FileSystem.DocumentsRoot, Path.GetFileName(path)), data);
            }
        }

        /// <summary>
        /// The end of the download is taken up here, on the game's thread: a failure is shown, a
        /// success raises DownloadingDidComplete.
        /// </summary>
        public override void Update(float dt)
        {
            base.Update(dt);
            if (download != null && !download.IsCompleted && percentage >= 0)
                statusText.Text = string.Format(Strings.DownloadingFile, Path.GetFileName(path)) + " " + percentage + " %";
            if (download == null || !download.IsCompleted || finished)
                return;
            finished = true;
            if (download.IsFaulted)
                statusText.Text = string.Format(Strings.DownloadFailed, download.Exception.GetBaseException().Message);
            else
                DownloadingDidComplete();
        }
    }
}
