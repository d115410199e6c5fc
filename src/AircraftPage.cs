using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using Alvatec.Framework.Threading;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using InfiniteFlight;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Alvatec.InfiniteRunway.Utils;
using System.Net.NetworkInformation;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Aircraft chooser with livery list, preview and purchase or download; okButton's role follows
	/// buttonAction.
	/// </summary>
	public class AircraftPage : PageBase
	{
		Image aircraftPreviewImage;
		TextBlock aircraftDescriptionTextBlock;
		ListBox liveriesListbox;
		ListBox aircraftsListbox;
		Button missionsButton;
		
		public Texture2D purchaseStatusImage;
		public Texture2D purchaseAvailableImage;
		public PurchaseButton okButton;
		public Button backButton;

		Grid waitGrid;
		Grid purchaseErrorGrid;
		TextBlock downloadStatusTextBlock;
		TextBlock errorHeader;
		/// <summary>
		/// Download now in progress, kept so the page can follow or stop it.
		/// </summary>
		DownloadTask currentDownloadTask;

		PackageManifest currentPackage;
		/// <summary>
		/// Aircraft picked before the current one.
		/// </summary>
		AircraftDataModel previousSelectedAirplane;
        ButtonAction buttonAction;
		TextBlock descriptionTextBlock;
		Texture2D downloadImage;
		/// <summary>
		/// The situation being set up; OK keeps the chosen aircraft and livery in it.
		/// </summary>
		Situation situation;

        /// <summary>
        /// What the main button does for the chosen aircraft: buy it, download it, or confirm it.
        /// </summary>
        enum ButtonAction
        {
            Purchase,
            Download,
            OK,
        }
		
		public override void Destroy ()
		{
			base.Destroy ();
		}
		
		/// <summary>
		/// Purchase events arrive as PurchaseFailed, PurchaseStarted and PurchaseCompleted.
		/// </summary>
		void PurchaseFailed (object sender, GameItemPurchaseEventArgs e)
		{
			waitGrid.IsVisible = false;
			errorHeader.Text = Strings.PurchaseFailed + "\n" + e.Message;
			purchaseErrorGrid.IsVisible = true;
        }

        void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
			waitGrid.IsVisible = true;
        }

        void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
			waitGrid.IsVisible = false;
			previousSelectedAirplane = null;
			UpdateCurrentAircraft ();
        }

        /// <summary>
        /// The aircraft on the left, the chosen one's preview, description and features in the
        /// middle, its liveries on the right; Back and the purchase button below. The wait and error
        /// panels lie over the page while they are shown.
        /// </summary>
        public AircraftPage()
        {
			situation = Langulus.GetSituationForEdit ();
			var titleText = new TextBlock { FontSize = 32, Text = Strings.Aircraft, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			aircraftsListbox = new ListBox { ItemHeight = 56, Margin = new Margin (10, 10) };
			aircraftsListbox.Populate (DynamicList.Aircraft.Where (a => !a.MissionAirplaneOnly));
			aircraftsListbox.RenderingItem += aircraftsListbox_RenderingItem;
			aircraftsListbox.SelectedIndexChanged += (sender, e) => UpdateCurrentAircraft ();
			liveriesListbox = new ListBox { Margin = new Margin (10, 10) };
			liveriesListbox.SelectedIndexChanged += (sender, e) => UpdateCurrentLivery ();
			aircraftPreviewImage = new Image { Margin = new Margin (10, 10) };
			aircraftDescriptionTextBlock = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Margin (10, 0) };
			descriptionTextBlock = new TextBlock { TextWrapping = TextWrapping.Wrap, Foreground = UIResources.InactiveForegroundColor, Margin = new Margin (10, 0) };
			var detailsGrid = new Grid ();
			detailsGrid.ColumnDefinitions.Add (new ColumnDefinition (0f, 1f, true));
			detailsGrid.RowDefinitions.AddRange (new[] { new RowDefinition (0f, 1f) { HasStar = true }, new RowDefinition (90f, 0f), new RowDefinition (60f, 0f) });
			detailsGrid.AddChild (0, 0, aircraftPreviewImage);
			detailsGrid.AddChild (0, 1, aircraftDescriptionTextBlock);
			detailsGrid.AddChild (0, 2, descriptionTextBlock);

			backButton = new Button (Strings.Back, false) { Margin = new Margin (40, 20) };
			backButton.ButtonClicked += (sender, e) => PageManager.GoBack ();
			okButton = new PurchaseButton { Margin = new Margin (40, 20) };
			okButton.ButtonClicked += okButton_ButtonClicked;
			missionsButton = new Button (Localize ("Missions"), false) { Margin = new Margin (40, 20) };
			missionsButton.ButtonClicked += (sender, e) => ShowMissionsPage ();

			mainGrid.ColumnDefinitions.AddRange (new[] { new ColumnDefinition (320f, 0f), new ColumnDefinition (0f, 1f, true), new ColumnDefinition (260f, 0f) });
			mainGrid.RowDefinitions.AddRange (new[] { new RowDefinition (80f, 0f), new RowDefinition (0f, 1f) { HasStar = true }, new RowDefinition (100f, 0f) });
			mainGrid.AddChild (0, 0, 3, 1, titleText);
			mainGrid.AddChild (0, 1, aircraftsListbox);
			mainGrid.AddChild (1, 1, detailsGrid);
			mainGrid.AddChild (2, 1, liveriesListbox);
			mainGrid.AddChild (0, 2, backButton);
			mainGrid.AddChild (2, 2, okButton);
			mainGrid.AddChild (1, 2, missionsButton);

			waitGrid = Overlay (new TextBlock { Text = Strings.Purchasing, FontSize = 24, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center });
			errorHeader = new TextBlock { FontSize = 20, TextWrapping = TextWrapping.Wrap, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			purchaseErrorGrid = Overlay (errorHeader);
			var closeButton = new Button (Strings.OK, true) { Margin = new Margin (150, 10) };
			closeButton.ButtonClicked += (sender, e) => purchaseErrorGrid.IsVisible = false;
			purchaseErrorGrid.AddChild (1, 2, closeButton);
        }

        /// <summary>
        /// A panel over the whole page holding text, hidden until it is shown.
        /// </summary>
        Grid Overlay (TextBlock text)
        {
			var overlay = new Canvas { BackgroundColor = new Microsoft.Xna.Framework.Color (20, 24, 30, 235) };
			overlay.ColumnDefinitions.AddRange (new[] { new ColumnDefinition (0f, 1f, true), new ColumnDefinition (500f, 0f), new ColumnDefinition (0f, 1f, true) });
			overlay.RowDefinitions.AddRange (new[] { new RowDefinition (0f, 1f) { HasStar = true }, new RowDefinition (160f, 0f), new RowDefinition (80f, 0f), new RowDefinition (0f, 1f) { HasStar = true } });
			overlay.AddChild (1, 1, text);
			overlay.IsVisible = false;
			mainGrid.AddChild (0, 0, 3, 3, overlay);
			return overlay;
        }

        void HandleProductsSynchronizationComplete (object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Shows the chosen livery's picture.
        /// </summary>
        void UpdateCurrentLivery()
        {
			if (liveriesListbox.SelectedIndex >= 0)
				LoadThumbnail ("Aircraft/Thumbnails/" + previousSelectedAirplane.Liveries[liveriesListbox.SelectedIndex].TexturePrefix);
        }

        void DownloadThumbnail(AircraftDataModel dm, LiveryDefinition livery)
        {
        }

		/// <summary>
		/// The picture comes through the content of the pages; art that is not there shows blank.
		/// </summary>
		void LoadThumbnail (string filename)
		{
			if (ContentCache != null)
				aircraftPreviewImage.Source = filename;
        }

        /// <summary>
        /// Shows the chosen aircraft with its liveries (the situation's, else the default one
        /// chosen), and what the main button does for it: buy it when it is not owned, download it
        /// when it is not on this device, else confirm it.
        /// </summary>
        void UpdateCurrentAircraft()
        {
			var dm = (AircraftDataModel)aircraftsListbox.SelectedItem;
			if (dm == null || dm == previousSelectedAirplane)
				return;
			previousSelectedAirplane = dm;
			aircraftDescriptionTextBlock.Text = dm.Description;
			ShowFeatures (dm);
			buttonAction = !dm.IsPurchased ? ButtonAction.Purchase : !dm.Downloaded ? ButtonAction.Download : ButtonAction.OK;
			okButton.Product = dm;
			okButton.Action = buttonAction == ButtonAction.Purchase ? PurchaseButton.ButtonAction.Purchase
				: buttonAction == ButtonAction.Download ? PurchaseButton.ButtonAction.Download : PurchaseButton.ButtonAction.OK;
			liveriesListbox.Populate (dm.Liveries.Select (l => l.Name));
			int livery = Array.FindIndex (dm.Liveries, l => l.ID == situation.LiveryId);
			liveriesListbox.SelectedIndex = livery >= 0 ? livery : Math.Max (0, Array.FindIndex (dm.Liveries, l => l.IsDefault));
        }

		/// <summary>
		/// The maker, the class and type of the aircraft and its speed limits.
		/// </summary>
		void ShowFeatures(AircraftDataModel dm)
		{
			descriptionTextBlock.Text = string.Format ("{0} {1} - {2} - VMO {3:F0} kts", dm.Configuration.Make, dm.AircraftTypeDesignator, dm.Class, dm.VMO)
				+ (dm.MMO > 0 ? string.Format (" - MMO {0:F2}", dm.MMO) : "");
		}

		/// <summary>
		/// The missions flown with the aircraft chosen.
		/// </summary>
		void ShowMissionsPage ()
		{
			var dm = (AircraftDataModel)aircraftsListbox.SelectedItem;
			PageManager.SetNextPage (new MissionsPage (MissionType.Mission, dm == null ? Guid.Empty : dm.ID));
		}

		/// <summary>
		/// Each row: the maker and name, and what buying it takes when it is not owned.
		/// </summary>
		void aircraftsListbox_RenderingItem (ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
		{
			var dm = (AircraftDataModel)item;
			bounds.Inflate (-10, 0);
			string price = dm.IsPurchased ? "" : dm.Price ?? Strings.Buy;
			var nameBounds = new Rectangle (bounds.X, bounds.Y, bounds.Width - (int)context.MeasureString (price, list.FontSize).X - 8, bounds.Height);
			context.DrawString (list.Font, list.FontSize, dm.Configuration.Make + " " + dm.Name, nameBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
			context.DrawString (list.Font, list.FontSize, price, bounds, HorizontalAlignment.Right, VerticalAlignment.Center, Trimming.None, true, UIResources.InactiveForegroundColor);
        }

		/// <summary>
		/// Shows the situation's aircraft and follows the purchases while the page is shown.
		/// </summary>
		public override void OnNavigatedTo ()
		{
			base.OnNavigatedTo ();
			CloudService.Instance.GameItemPurchaseStarted += PurchaseStarted;
			CloudService.Instance.GameItemPurchaseCompleted += PurchaseCompleted;
			CloudService.Instance.GameItemPurchaseFailed += PurchaseFailed;
			if (situation.AircraftId < DynamicList.Aircraft.Count)
				aircraftsListbox.SelectedItem = DynamicList.Aircraft[situation.AircraftId];
		}

		/// <summary>
		/// Called with the page being navigated to, so hooks made for this page can be undone.
		/// </summary>
		public override void OnNavigatedFrom (PageBase nextPage)
		{
			CloudService.Instance.GameItemPurchaseStarted -= PurchaseStarted;
			CloudService.Instance.GameItemPurchaseCompleted -= PurchaseCompleted;
			CloudService.Instance.GameItemPurchaseFailed -= PurchaseFailed;
		}

		/// <summary>
		/// Keeps the chosen aircraft and livery in the situation being set up, and returns.
		/// </summary>
		void okButton_ButtonClicked (object sender, EventArgs e)
		{
			situation.AircraftId = previousSelectedAirplane.Index;
			situation.LiveryId = previousSelectedAirplane.Liveries[liveriesListbox.SelectedIndex].ID;
			LocalSettings.Instance.SharedSituation = situation.Serialize ();
			PageManager.GoBack ();
		}
	}
}
