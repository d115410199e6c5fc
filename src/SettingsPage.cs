/*
 * Settings page in a three-column layout that centres a 600-pixel column holding volume sliders, a
 * property grid of advanced options, and the Controls, Restore purchases and Back buttons. The
 * sliders write their volumes to Settings as they move. The property grid edits a new Settings
 * object each time the page is shown, and leaving the page saves the settings. Restore purchases
 * asks the store's purchase manager to restore, counts each restored product and shows the count
 * when the store reports completion.
 */
using System;
using Alvatec.Framework;
using InfiniteFlight;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using UIKit;
using Foundation;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Utils;
using Alvatec.InfiniteRunway.Core.Utils;
using StoreKit;
using Alvatec.InfiniteRunway.Inputs;

namespace Alvatec.InfiniteRunway
{
	public class SettingsPage : PageBase
	{
		Slider airplaneSoundsSlider;
		Slider atcSoundsSlider;
		PropertyGrid advancedOptionsPropertyGrid;
		Button controlsButton;
		Button restoreButton;
		Button backButton;
		int restoredCount;

        public SettingsPage()
        {
            // The two side columns share what the 600-pixel middle leaves, so the content stays
            // centred.
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(600f, 0f));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // Fixed rows hold the title and the labels and sliders; the star row gives the rest to
            // the property grid, and the last 80 pixels hold the buttons.
            foreach (float height in new[] { 70f, 30f, 40f, 30f, 40f, 40f })
                mainGrid.RowDefinitions.Add(new RowDefinition(height, 0f));
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mainGrid.RowDefinitions.Add(new RowDefinition(80f, 0f));

            mainGrid.AddChild(1, 0, new TextBlock { Text = Strings.Settings, FontSize = 32, VerticalTextAlignment = VerticalAlignment.Center });
            mainGrid.AddChild(1, 1, new TextBlock { Text = Strings.AircraftSounds, VerticalTextAlignment = VerticalAlignment.Bottom });
            airplaneSoundsSlider = new Slider();
            // The volume is written while the slider moves, not only when leaving the page.
            airplaneSoundsSlider.SliderPositionChanged += (sender, e) => Settings.AirplaneSoundsVolume = (float)airplaneSoundsSlider.Value;
            mainGrid.AddChild(1, 2, airplaneSoundsSlider);
            mainGrid.AddChild(1, 3, new TextBlock { Text = Strings.ATCSounds, VerticalTextAlignment = VerticalAlignment.Bottom });
            atcSoundsSlider = new Slider();
            // The slider under the ATC label drives UIEffectsVolume.
            atcSoundsSlider.SliderPositionChanged += (sender, e) => Settings.UIEffectsVolume = (float)atcSoundsSlider.Value;
            mainGrid.AddChild(1, 4, atcSoundsSlider);

            mainGrid.AddChild(1, 5, new TextBlock { Text = Strings.AdvancedOptions, Foreground = UIResources.AccentColor, VerticalTextAlignment = VerticalAlignment.Bottom });
            advancedOptionsPropertyGrid = new PropertyGrid { ItemHeight = 70 };
            advancedOptionsPropertyGrid.AddingItem += advancedOptionsPropertyGrid_AddingItem;
            mainGrid.AddChild(1, 6, advancedOptionsPropertyGrid);

            var buttonsGrid = new Grid();
            buttonsGrid.RowDefinitions.Add(new RowDefinition(0f, 1f));
            controlsButton = new Button(Strings.Controls, false);
            controlsButton.ButtonClicked += (sender, e) => PageManager.SetNextPage(new GameControlsSetupPage());
            restoreButton = new Button(Strings.RestorePurchases, false);
            restoreButton.ButtonClicked += restoreButton_ButtonClicked;
            backButton = new Button(Strings.Back, false);
            // Back builds the home page anew with ResetPage instead of returning with GoBack.
            backButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new IntroPage());
            foreach (Button button in new[] { controlsButton, restoreButton, backButton })
            {
                button.Margin = new Margin(8, 14);
                // Each of the three buttons gets a third of the row.
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f / 3));
                buttonsGrid.AddChild(buttonsGrid.ColumnDefinitions.Count - 1, 0, button);
            }
            mainGrid.AddChild(1, 7, buttonsGrid);
        }

        /// <summary>
        /// Shows the settings as they are kept: the volumes and the advanced options.
        /// </summary>
        public override void OnNavigatedTo()
		{
            airplaneSoundsSlider.Value = Settings.AirplaneSoundsVolume;
            atcSoundsSlider.Value = Settings.UIEffectsVolume;
            // The rows are rebuilt from a new Settings instance every time the page is shown.
            advancedOptionsPropertyGrid.SelectedObject = new Settings();
		}

        /// <summary>
        /// Keeps the settings for the next start.
        /// </summary>
        public override void OnNavigatedFrom(PageBase nextPage)
        {
            // Saved on any navigation away, including to the controls page.
            Settings.Save();
        }

        void Callback(IAsyncResult ar)
		{
		}

        void advancedOptionsPropertyGrid_AddingItem(object sender, PropertyGridItemEventArgs e)
        {
            // Tilt to fly is offered only where the device can sense its tilt.
            e.Cancel = e.Item.Property.Name == "ButtonEnableMotions" && !MotionHelper.Motion.IsSupported;
        }

        /// <summary>
        /// Asks the store for the purchases made before; the cloud service credits each one again,
        /// and a message tells how many came back once the store has given them all.
        /// </summary>
        void restoreButton_ButtonClicked(object sender, EventArgs e)
        {
            // The count starts again for each press.
            restoredCount = 0;
            var manager = PurchaseManager.CurrentManager;
            // Declared before they are assigned, so each lambda can unsubscribe itself and the
            // other one.
            EventHandler completed = null, failed = null;
            completed = (s, args) =>
            {
                // Both outcomes remove all three handlers, so a later press does not count twice
                // or show two messages.
                manager.ProductRestoreComplete -= ProductsRestoreComplete;
                manager.RestoreTransactionsCompleted -= completed;
                manager.RestoreTransactionsFailed -= failed;
                // The message is the restored text followed by the count.
                MessageBox.Show(Strings.PurchasesRestored + restoredCount, Strings.RestorePurchases);
            };
            failed = (s, args) =>
            {
                manager.ProductRestoreComplete -= ProductsRestoreComplete;
                manager.RestoreTransactionsCompleted -= completed;
                manager.RestoreTransactionsFailed -= failed;
                MessageBox.Show(Strings.RestoreFailed, Strings.RestorePurchases);
            };
            // The handlers are attached before the restore request starts.
            manager.ProductRestoreComplete += ProductsRestoreComplete;
            manager.RestoreTransactionsCompleted += completed;
            manager.RestoreTransactionsFailed += failed;
            manager.RestoreTransactions();
        }

        void ProductsRestoreComplete(object sender, RestoreTransactionEventArgs e)
        {
            // Counted once for each product the manager reports as restored.
            restoredCount++;
        }
    }
}
