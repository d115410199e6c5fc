using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using UIKit;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Utils;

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
            }
        }

        public PurchaseButton()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private void PurchaseFailed(object sender, GameItemPurchaseEventArgs e)
        {
        }

        private void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        private void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        protected override void OnButtonClicked()
        {
        }

        private void DownloadItem()
        {
        }

        private void StartDownload()
        {
        }

        private void OnMessageBoxResult(MessageBoxResult res)
        {
        }

        private void PackageDownloadCompleted(object sender, PackageDownloadCompletedEventArgs e)
        {
        }

        private void PackageDownloadFailed(object sender, PackageDownloadFailedEventArgs e)
        {
        }

        private void PurchaseItem()
        {
        }

        public override void Render(RenderingContext context)
        {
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
