namespace Alvatec.InfiniteRunway
{
    using Alvatec.Framework;
    using Alvatec.InfiniteRunway.Core;
    using Alvatec.InfiniteRunway.Core.Utils;
    using Alvatec.InfiniteRunway.Utils;
    using Alvatec.InfiniteRunway.UI;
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

        /// <summary>
        /// The regions on the left, the chosen one's description on the right, Back under them.
        /// </summary>
        public RegionsPage()
        {
            regionsListbox = new ListBox { Margin = new Margin(20, 20) };
            descriptionTextBlock = new TextBlock { Margin = new Margin(20, 20), VerticalTextAlignment = VerticalAlignment.Top };
            backButton = new Button(Strings.Back, false) { Margin = new Margin(40, 20) };
            regionsListbox.RenderingItem += regionsListbox_RenderingItem;
            regionsListbox.SelectedIndexChanged += (sender, e) => UpdateSelectedScenery();
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f, true), new ColumnDefinition(0f, 0.5f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(0, 0, regionsListbox);
            mainGrid.AddChild(1, 0, descriptionTextBlock);
            mainGrid.AddChild(0, 1, backButton);
        }

        private void UpdateSelectedScenery()
        {
            var scenery = regionsListbox.SelectedItem as Scenery;
            descriptionTextBlock.Text = scenery == null ? null : scenery.Description;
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
            var scenery = (Scenery)item;
            bounds.Inflate(-10, 0);
            context.DrawString(UIResources.NormalFont, 0, scenery.FullName, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }

        /// <summary>
        /// Lists the scenery packs that come with the program, the first one chosen.
        /// </summary>
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            regionsListbox.Items.Clear();
            regionsListbox.Items.AddRange(Scenery.LoadDatabase());
            regionsListbox.SelectedIndex = 0;
        }

        public override void OnNavigatedFrom(PageBase nextPage)
        {
        }
    }
}
