using System;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using InfiniteFlight;
using InfiniteFlight.Common;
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
		}
		
		/// <summary>
		/// Purchase events arrive as PurchaseFailed, PurchaseStarted and PurchaseCompleted.
		/// </summary>
		void PurchaseFailed (object sender, GameItemPurchaseEventArgs e)
		{
        }

        void PurchaseStarted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        void PurchaseCompleted(object sender, GameItemPurchaseEventArgs e)
        {
        }

        public AircraftPage()
        {
        }

        void HandleProductsSynchronizationComplete (object sender, EventArgs e)
		{
		}

        void UpdateCurrentLivery()
        {
        }

        void DownloadThumbnail(AircraftDataModel dm, LiveryDefinition livery)
        {
        }

		void LoadThumbnail (string filename)
		{
        }

        void UpdateCurrentAircraft()
        {
        }

		void ShowFeatures(AircraftDataModel dm)
		{
		}

		void ShowMissionsPage ()
		{ }

		void aircraftsListbox_RenderingItem (ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
		{
        }

		public override void OnNavigatedTo ()
		{
		}

		/// <summary>
		/// Called with the page being navigated to, so hooks made for this page can be undone.
		/// </summary>
		public override void OnNavigatedFrom (PageBase nextPage)
		{
		}
	}
}
