using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using UIKit;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Button that acts on a product depending on its state: purchase, download, show an error, or
    /// confirm.
    /// </summary>
    public class PurchaseButton : Button
    {
        private static Texture2D purchaseStatusImage;
        private static Texture2D purchaseAvailableImage;

        /// <summary>
        /// Chooses what a click does.
        /// </summary>
        private ButtonAction action;

        public ButtonAction Action
        {
            set
            {
                action = value;
                Text = value == ButtonAction.Purchase ? product.Price ?? Strings.Buy : value == ButtonAction.Download ? Strings.Download
                    : value == ButtonAction.OK ? Strings.OK : value == ButtonAction.Error ? Strings.Get("Error") : null;
                IsEnabled = value != ButtonAction.Nothing;
            }
        }

        /// <summary>
        /// The package download in progress for this button's product, if any.
        /// </summary>
        private DownloadTask currentDownloadTask;

        protected ProductInformation product;

        public ProductInformation Product
        {
            set
            {
                product = value;
            }
        }

        /// <summary>
        /// The button follows the purchases of the cloud service the program made.
        /// </summary>
        public PurchaseButton()
        {
            BackgroundColor = UIResources.AccentColor;
            CloudService.Instance.GameItemPurchaseStarted += PurchaseStarted;
            CloudService.Instance.GameItemPurchaseCompleted += PurchaseCompleted;
            CloudService.Instance.GameItemPurchaseFailed += PurchaseFailed;
        }

        public override void Dispose()
        {
            CloudService.Instance.GameItemPurchaseStarted -= PurchaseStarted;
            CloudService.Instance.GameItemPurchaseCompleted -= PurchaseCompleted;
            CloudService.Instance.GameItemPurchaseFailed -= PurchaseFailed;
            base.Dispose();
        }

        /// <summary>
        /// The purchase this button waits for failed: the product can be bought again.
        /// </summary>
        private void PurchaseFailed(object sender, GameItemPurchaseEventArgs e)
        {
            if (action == ButtonAction.Nothing)
                Action = ButtonAction.Purchase;
        }

        private void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
            if (product != null && e.ItemID == product.ID)
                Action = ButtonAction.Nothing;
        }

        /// <summary>
        /// A bought product is downloaded next.
        /// </summary>
        private void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
            if (product != null && e.ItemID == product.ID)
                Action = ButtonAction.Download;
        }

        /// <summary>
        /// Buys or downloads the product; only OK raises ButtonClicked, for the page to go on.
        /// </summary>
        protected override void OnButtonClicked()
        {
            if (action == ButtonAction.Purchase)
                PurchaseItem();
            else if (action == ButtonAction.Download || action == ButtonAction.Error)
                DownloadItem();
            else if (action == ButtonAction.OK)
                base.OnButtonClicked();
        }

        /// <summary>
        /// Asks before downloading the product's package.
        /// </summary>
        private void DownloadItem()
        {
            MessageBox.Show(string.Format(Strings.DownloadQuestion, product.Name), Strings.Download, MessageBoxButton.OKCancel, OnMessageBoxResult);
        }

        /// <summary>
        /// Has the download manager fetch and install the product's package from the package host;
        /// the button shows how far it has come.
        /// </summary>
        internal void StartDownload()
        {
            DownloadManager.Instance.PackageDownloadCompleted += PackageDownloadCompleted;
            DownloadManager.Instance.PackageDownloadFailed += PackageDownloadFailed;
            currentDownloadTask = new DownloadTask { ID = product.ID, Package = product.Package, Url = Core.Utils.Settings.ServerAddress(DownloadManager.ServerUrl + product.Package.Files[0]) };
            Action = ButtonAction.Nothing;
            DownloadManager.Instance.CurrentTask = currentDownloadTask;
        }

        private void OnMessageBoxResult(MessageBoxResult res)
        {
            if (res == MessageBoxResult.OK)
                StartDownload();
        }

        /// <summary>
        /// The product is on this device now: it can be confirmed.
        /// </summary>
        private void PackageDownloadCompleted(object sender, PackageDownloadCompletedEventArgs e)
        {
            if (currentDownloadTask == null || e.Package != currentDownloadTask.Package)
                return;
            DownloadManager.Instance.PackageDownloadCompleted -= PackageDownloadCompleted;
            DownloadManager.Instance.PackageDownloadFailed -= PackageDownloadFailed;
            currentDownloadTask = null;
            product.Downloaded = true;
            Action = ButtonAction.OK;
        }

        /// <summary>
        /// Says why the download failed; tapping the button tries again.
        /// </summary>
        private void PackageDownloadFailed(object sender, PackageDownloadFailedEventArgs e)
        {
            if (currentDownloadTask == null || e.Package != currentDownloadTask.Package)
                return;
            DownloadManager.Instance.PackageDownloadCompleted -= PackageDownloadCompleted;
            DownloadManager.Instance.PackageDownloadFailed -= PackageDownloadFailed;
            currentDownloadTask = null;
            Action = ButtonAction.Error;
            MessageBox.Show(string.Format(Strings.DownloadFailed, e.Message), Strings.Download);
        }

        /// <summary>
        /// The product is bought through the cloud service, which pays for it in the store.
        /// </summary>
        private void PurchaseItem()
        {
            CloudService.Instance.PurchaseGameItem(product.ID);
        }

        /// <summary>
        /// While the product downloads, the button shows how much of it has come.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            var task = currentDownloadTask;
            if (task != null)
                Text = task.Percentage + " %";
            base.Render(context);
        }

        public enum ButtonAction
        {
            Nothing,
            Purchase,
            Download,
            Error,
            OK,
        }
    }
}
