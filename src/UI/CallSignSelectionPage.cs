/*
 * Builds a radio call sign either from an airline's telephony code plus a flight number, or from a
 * free registration, each with an optional Heavy or Super suffix. The airlines are read from an
 * XML file under the content root when the page is built. Every change of list or text calls
 * updateCallSign, which writes currentCallSign and shows it. disableUpdates mutes that call while
 * the page changes its own controls. OK sends the call sign to the cloud service and, once that
 * succeeds, resets navigation to the user account page.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;


namespace Alvatec.InfiniteRunway.UI
{
	public class CallSignSelectionPage : PageBase
    {
        public List<AirlineTelephonyEntry> database;

        ListBox telephonyCodesListbox;
        ListBox suffixListbox;
        
        TextBlock callSignTextBlock;
        TextBlock numericalIDTextBlock;
        TextBlock GACallSignTextBlock;

        string currentCallSign;

        TabControl mainTabControl;
        ListBox suffixListboxGa;

        bool disableUpdates = false;

        /// <summary>
        /// Two tabs, an airline's telephony and a flight number or a registration, each with a
        /// suffix; the call sign they make is shown under them, and OK has the service keep it.
        /// </summary>
        public CallSignSelectionPage()
        {
            // Deserializes a list of entries whose Name and TelephonyCode come from their public
            // properties. A missing or malformed file makes the constructor throw.
            using (var stream = System.IO.File.OpenRead(System.IO.Path.Combine(FileSystem.ContentRoot, "AirlineTelephony.xml")))
                database = (List<AirlineTelephonyEntry>)new XmlSerializer(typeof(List<AirlineTelephonyEntry>)).Deserialize(stream);

            telephonyCodesListbox = new ListBox { IsScrollable = true, ItemHeight = 44 };
            telephonyCodesListbox.Populate(database);
            telephonyCodesListbox.SelectedIndexChanged += updateCallSign;
            numericalIDTextBlock = new TextBlock { IsEditable = true, ShowOutline = true, OutlineColor = UIResources.TextForegroundColor, VerticalTextAlignment = VerticalAlignment.Center };
            numericalIDTextBlock.TextChanged += updateCallSign;
            suffixListbox = new ListBox { ItemHeight = 40 };
            InitializeSuffixListBox(suffixListbox);
            var airlineGrid = new Grid();
            // The left column is twice as wide as the right.
            airlineGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 2f, true), new ColumnDefinition(0f, 1f, true) });
            airlineGrid.RowDefinitions.AddRange(new[] { new RowDefinition(50f, 0f), new RowDefinition(0f, 1f) { HasStar = true } });
            // The arguments are column, row, column span and row span. The airline list fills the
            // left column over both rows, the number box sits top right, and its suffix list sits
            // below it.
            airlineGrid.AddChild(0, 0, 1, 2, telephonyCodesListbox);
            airlineGrid.AddChild(1, 0, numericalIDTextBlock);
            airlineGrid.AddChild(1, 1, suffixListbox);

            GACallSignTextBlock = new TextBlock { IsEditable = true, ShowOutline = true, OutlineColor = UIResources.TextForegroundColor, VerticalTextAlignment = VerticalAlignment.Center };
            GACallSignTextBlock.TextChanged += updateCallSign;
            suffixListboxGa = new ListBox { ItemHeight = 40 };
            InitializeSuffixListBox(suffixListboxGa);
            var gaGrid = new Grid();
            gaGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 2f, true), new ColumnDefinition(0f, 1f, true) });
            gaGrid.RowDefinitions.AddRange(new[] { new RowDefinition(50f, 0f), new RowDefinition(0f, 1f) { HasStar = true } });
            gaGrid.AddChild(0, 0, GACallSignTextBlock);
            // On this tab the registration box is top left, and the suffix list spans both columns
            // of the lower row.
            gaGrid.AddChild(1, 0, 1, 2, suffixListboxGa);

            mainTabControl = new TabControl();
            mainTabControl.AddTab(Strings.Airline, airlineGrid);
            mainTabControl.AddTab(Strings.GeneralAviation, gaGrid);
            mainTabControl.SelectedTabChanged += mainTabControl_SelectedTabChanged;

            callSignTextBlock = new TextBlock { FontSize = 28, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
            var okButton = new Button(Strings.OK, true) { Margin = new Margin(8, 16) };
            okButton.ButtonClicked += okButton_ButtonClicked;
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(8, 16) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            // Two 300-pixel columns between star columns centre a block 600 pixels wide.
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(300f, 0f), new ColumnDefinition(300f, 0f), new ColumnDefinition(0f, 1f, true) });
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(70f, 0f), new RowDefinition(90f, 0f) });
            mainGrid.AddChild(1, 0, 2, 1, mainTabControl);
            mainGrid.AddChild(1, 1, 2, 1, callSignTextBlock);
            mainGrid.AddChild(1, 2, backButton);
            mainGrid.AddChild(2, 2, okButton);
        }

        private void mainTabControl_SelectedTabChanged(object sender, EventArgs e)
        {
            // Switching tabs clears both tabs' inputs, so a call sign from the other tab doesn't
            // remain.
            ResetCallsign();
        }

        void UpdateSuffixListBox(ListBox listbox)
        {
            // While the flag is set, any updateCallSign triggered by the selection change returns
            // at once.
            disableUpdates = true;
            listbox.SelectedIndex = 0;
            disableUpdates = false;
        }

        /// <summary>
        /// No suffix, or the wake turbulence category a heavy or super aircraft adds to its call sign.
        /// </summary>
        void InitializeSuffixListBox(ListBox listbox)
        {
            // Index 0 means no suffix; updateCallSign adds a suffix only for an index above 0.
            listbox.Populate(new[] { Strings.NoSuffix, "Heavy", "Super" });
            // The first selection is made before the handler is attached.
            UpdateSuffixListBox(listbox);
            listbox.SelectedIndexChanged += updateCallSign;
        }

        private void ResetCallsign()
        {
            disableUpdates = true;
            numericalIDTextBlock.Text = null;
            GACallSignTextBlock.Text = null;
            // -1 deselects the airline, so the airline tab yields no call sign until one is
            // picked.
            telephonyCodesListbox.SelectedIndex = -1;
            disableUpdates = false;
            UpdateSuffixListBox(suffixListbox);
            UpdateSuffixListBox(suffixListboxGa);
            // One explicit recompute after the reset. With the inputs empty, it sets
            // currentCallSign to null and clears the shown text.
            updateCallSign(null, EventArgs.Empty);
        }

        private void GACallSignTextBlock_TextChanging(object sender, TextChangedEventArgs e)
        { }

        private void numericalIDTextBlock_TextChanging(object sender, TextChangedEventArgs e)
        { }

        private void updateCallSign(object sender, EventArgs e)
        {
            if (disableUpdates)
                return;
            // The suffix list of the selected tab is the one used.
            ListBox suffixes = mainTabControl.SelectedTabIndex == 0 ? suffixListbox : suffixListboxGa;
            // A suffix brings its own leading space; index 0 or no selection adds nothing.
            string suffix = suffixes.SelectedIndex > 0 ? " " + suffixes.SelectedItem : string.Empty;
            var airline = telephonyCodesListbox.SelectedItem as AirlineTelephonyEntry;
            // On the airline tab, code ALPHA, number 123 and Heavy give ALPHA 123 Heavy; with no
            // airline or an empty number the result is null. On the other tab, the registration is
            // upper-cased, so n12ab with no suffix gives N12AB, and an empty box gives null.
            if (mainTabControl.SelectedTabIndex == 0)
                currentCallSign = airline == null || string.IsNullOrEmpty(numericalIDTextBlock.Text) ? null : airline.TelephonyCode + " " + numericalIDTextBlock.Text + suffix;
            else
                currentCallSign = string.IsNullOrEmpty(GACallSignTextBlock.Text) ? null : GACallSignTextBlock.Text.ToUpperInvariant() + suffix;
            callSignTextBlock.Text = currentCallSign;
        }

        async void okButton_ButtonClicked(object sender, EventArgs e)
        {
            // Nothing is sent while there is no complete call sign.
            if (currentCallSign == null)
                return;
            // Any exception, of whatever kind, shows the connection error and keeps the user on
            // this page.
            try
            {
                await ((InfiniteFlightCloudService)InfiniteFlightCloudService.Instance).UpdateCallSign(currentCallSign);
            }
            catch (Exception)
            {
                MessageBox.Show(Strings.UnableConnectIF, Strings.Error);
                return;
            }
            // ResetPage runs only after the update has completed.
            PageManager.ResetPage(new UserAccountPage());
        }
    }
}
