namespace Alvatec.InfiniteRunway
{
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.Core;
    using Alvatec.InfiniteRunway.Core.Utils;
    using Alvatec.InfiniteRunway.Utils;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    /// <summary>
    /// Store page for scenery regions. It lists regions, handles purchase and restore, and
    /// downloads packages.
    /// </summary>
    public class RegionsPage : PageBase
    {
        private Image previewImage;
        private ListBox regionsListbox;
        /// <summary>
        /// Public so purchase state can be styled from outside.
        /// </summary>
        public Button purchaseItemButton;
        public PurchaseButton okButton;
        public Texture2D purchaseStatusImage;
        public Texture2D purchaseAvailableImage;
        private TextBlock downloadStatusTextBlock;
        private Grid purchaseErrorGrid;
        private TextBlock errorHeader;
        private Grid waitGrid;
        private Button backButton;
        /// <summary>
        /// Download in progress for the selected region; null when idle.
        /// </summary>
        private DownloadTask currentDownloadTask;
        private PackageManifest currentPackage;
        private TextBlock descriptionTextBlock;
        private Texture2D downloadImage;

        /// <summary>
        /// Detaches store and download handlers so a destroyed page gets no callbacks.
        /// </summary>
        public override void Destroy()
        {
        }

        private void PurchaseFailed(object sender, GameItemPurchaseEventArgs e)
        {
        }

        /// <summary>
        /// Shows the wait grid until the purchase completes or fails.
        /// </summary>
        private void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        /// <summary>
        /// A completed purchase starts the package download.
        /// </summary>
        private void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        private void HandleProductsSynchronizationComplete(object sender, EventArgs e)
        {
        }

        public RegionsPage()
        {
        }

        private void UpdateSelectedScenery()
        {
        }

        /// <summary>
        /// Restored purchases refresh the ownership state shown in the list.
        /// </summary>
        private void ProductsRestoreComplete(object sender, RestoreTransactionEventArgs e)
        {
        }

        private void DownloadCompleted(object sender, PackageDownloadCompletedEventArgs e)
        {
        }

        private void UpdateCurrentRegion()
        {
        }

        /// <summary>
        /// Fetches the region preview; LoadThumbnail reads the file once it is local.
        /// </summary>
        private void DownloadThumbnail(Scenery dm)
        {
        }

        private void LoadThumbnail(string filename)
        {
        }

        private void regionsListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }

        public override void OnNavigatedTo()
        {
        }

        public override void OnNavigatedFrom(PageBase nextPage)
        {
        }
    }
}
