/*
 * A store page for scenery regions. The list is filled from Scenery.LoadDatabase, and choosing a
 * region shows its description and sets one button to buy, download or confirm it. OnNavigatedTo
 * subscribes to the store's purchase and restore events, and OnNavigatedFrom, which Destroy also
 * calls, removes the same four handlers. Purchase events show and hide a waiting overlay and an
 * error overlay laid over the whole page, and a finished purchase or restore refreshes the button.
 */
namespace Alvatec.InfiniteRunway
{
    using Alvatec.Framework;
    using Alvatec.Framework.Threading;
    using Alvatec.InfiniteRunway.Core;
    using Alvatec.InfiniteRunway.Core.Utils;
    using Alvatec.InfiniteRunway.Utils;
    using Alvatec.InfiniteRunway.UI;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public class RegionsPage : PageBase
    {
        private Image previewImage;
        private ListBox regionsListbox;
        public Button purchaseItemButton;
        public PurchaseButton okButton;
        public Texture2D purchaseStatusImage;
        public Texture2D purchaseAvailableImage;
        private TextBlock downloadStatusTextBlock;
        private Grid purchaseErrorGrid;
        private TextBlock errorHeader;
        private Grid waitGrid;
        private Button backButton;
        private DownloadTask currentDownloadTask;
        private PackageManifest currentPackage;
        private TextBlock descriptionTextBlock;
        private Texture2D downloadImage;

        public override void Destroy()
        {
            // Unsubscribes from the store events so they stop calling into a destroyed page.
            OnNavigatedFrom(null);
            base.Destroy();
        }

        /// <summary>
        /// Says why the purchase failed; the region stays as it was.
        /// </summary>
        private void PurchaseFailed(object sender, GameItemPurchaseEventArgs e)
        {
            waitGrid.IsVisible = false;
            // The store's message goes on its own line under the heading.
            errorHeader.Text = Strings.PurchaseFailed + "\n" + e.Message;
            purchaseErrorGrid.IsVisible = true;
        }

        private void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
            waitGrid.IsVisible = true;
        }

        private void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
            waitGrid.IsVisible = false;
            UpdateCurrentRegion();
            var scenery = regionsListbox.SelectedItem as Scenery;
            // Downloads on its own only when the purchase is for the region still selected, which
            // now counts as bought but is not yet on the device; otherwise the refreshed button
            // waits for the person.
            if (scenery != null && scenery.ID == e.ItemID && scenery.IsPurchased && !scenery.Downloaded)
                okButton.StartDownload();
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
            okButton = new PurchaseButton { Margin = new Margin(40, 20) };
            // The purchase button's own click also leaves the page, as Back does.
            okButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            regionsListbox.RenderingItem += regionsListbox_RenderingItem;
            regionsListbox.SelectedIndexChanged += (sender, e) => UpdateSelectedScenery();
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f, true), new ColumnDefinition(0f, 0.5f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(0, 0, regionsListbox);
            mainGrid.AddChild(1, 0, descriptionTextBlock);
            mainGrid.AddChild(0, 1, backButton);
            mainGrid.AddChild(1, 1, okButton);

            // Both overlays are made after the main layout, so they are added to the page grid
            // after the list, description and buttons.
            waitGrid = Overlay(new TextBlock { Text = Strings.Purchasing, FontSize = 24, TextAlignment = HorizontalAlignment.Center });
            errorHeader = new TextBlock { FontSize = 20, TextWrapping = TextWrapping.Wrap, TextAlignment = HorizontalAlignment.Center };
            purchaseErrorGrid = Overlay(errorHeader);
            var closeButton = new Button(Strings.OK, true) { Margin = new Margin(150, 10) };
            // OK hides the error overlay and leaves the selection as it was.
            closeButton.ButtonClicked += (sender, e) => purchaseErrorGrid.IsVisible = false;
            purchaseErrorGrid.AddChild(0, 1, closeButton);
        }

        /// <summary>
        /// A panel over the page with a message, and room for a button under it; hidden until shown.
        /// </summary>
        private Grid Overlay(TextBlock text)
        {
            // Dark and nearly opaque: alpha 235 of 255.
            var overlay = new Canvas { BackgroundColor = new Color(20, 24, 30, 235) };
            overlay.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            overlay.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            text.VerticalTextAlignment = VerticalAlignment.Center;
            overlay.AddChild(0, 0, text);
            overlay.IsVisible = false;
            // Spans two columns and two rows, covering the page grid.
            mainGrid.AddChild(0, 0, 2, 2, overlay);
            return overlay;
        }

        private void UpdateSelectedScenery()
        {
            var scenery = regionsListbox.SelectedItem as Scenery;
            // No selection clears the description.
            descriptionTextBlock.Text = scenery == null ? null : scenery.Description;
            UpdateCurrentRegion();
        }

        private void ProductsRestoreComplete(object sender, RestoreTransactionEventArgs e)
        {
            UpdateCurrentRegion();
        }

        private void DownloadCompleted(object sender, PackageDownloadCompletedEventArgs e)
        {
        }

        /// <summary>
        /// What the button does for the chosen region: buy it when it is not owned, download it when
        /// it is not on this device, else confirm it.
        /// </summary>
        private void UpdateCurrentRegion()
        {
            var scenery = regionsListbox.SelectedItem as Scenery;
            okButton.Product = scenery;
            // E.g. an owned region not on this device gets Download, owned and present gets OK,
            // and no selection gets Nothing.
            okButton.Action = scenery == null ? PurchaseButton.ButtonAction.Nothing : !scenery.IsPurchased ? PurchaseButton.ButtonAction.Purchase
                : !scenery.Downloaded ? PurchaseButton.ButtonAction.Download : PurchaseButton.ButtonAction.OK;
        }

        private void DownloadThumbnail(Scenery dm)
        {
        }

        private void LoadThumbnail(string filename)
        {
        }

        private void regionsListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
            // Every item is a Scenery, since the list is filled only from Scenery.LoadDatabase.
            var scenery = (Scenery)item;
            // Rectangle is a struct passed by value, so the 10-pixel inset on each side changes
            // only this copy.
            bounds.Inflate(-10, 0);
            context.DrawString(UIResources.NormalFont, 0, scenery.FullName, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }

        /// <summary>
        /// Lists the scenery packs that come with the program, the first one chosen.
        /// </summary>
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            // Matched one for one by the removals in OnNavigatedFrom; showing the page twice
            // without leaving it would add each handler twice.
            CloudService.Instance.GameItemPurchaseStarted += PurchaseStarted;
            CloudService.Instance.GameItemPurchaseCompleted += PurchaseCompleted;
            CloudService.Instance.GameItemPurchaseFailed += PurchaseFailed;
            PurchaseManager.CurrentManager.ProductRestoreComplete += ProductsRestoreComplete;
            // Clearing first keeps a return visit from listing the regions twice.
            regionsListbox.Items.Clear();
            regionsListbox.Items.AddRange(Scenery.LoadDatabase());
            regionsListbox.SelectedIndex = 0;
        }

        /// <summary>
        /// The page stops following the store while it is not shown.
        /// </summary>
        public override void OnNavigatedFrom(PageBase nextPage)
        {
            CloudService.Instance.GameItemPurchaseStarted -= PurchaseStarted;
            CloudService.Instance.GameItemPurchaseCompleted -= PurchaseCompleted;
            CloudService.Instance.GameItemPurchaseFailed -= PurchaseFailed;
            PurchaseManager.CurrentManager.ProductRestoreComplete -= ProductsRestoreComplete;
        }
    }
}
