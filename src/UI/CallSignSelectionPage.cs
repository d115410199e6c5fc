using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Alvatec.Framework;

using Alvatec.InfiniteRunway.Model;

namespace Alvatec.InfiniteRunway.UI
{
	/// <summary>
	/// Builds the radio call sign from an airline telephony code or a general aviation identifier,
	/// plus a suffix.
	/// </summary>
	public class CallSignSelectionPage : PageBase
    {
        /// <summary>
        /// A public field, so callers can replace or change the list directly.
        /// </summary>
        public List<AirlineTelephonyEntry> database;

        ListBox telephonyCodesListbox;
        ListBox suffixListbox;
        
        TextBlock callSignTextBlock;
        TextBlock numericalIDTextBlock;
        TextBlock GACallSignTextBlock;

        string currentCallSign;

        TabControl mainTabControl;
        ListBox suffixListboxGa;

        /// <summary>
        /// Starts false. It is meant to suppress call sign updates while the controls are being
        /// filled in.
        /// </summary>
        bool disableUpdates = false;

        public CallSignSelectionPage()
        { }

        private void mainTabControl_SelectedTabChanged(object sender, EventArgs e) { }

        void UpdateSuffixListBox(ListBox listbox)
        { }

        void InitializeSuffixListBox(ListBox listbox) { }

        private void ResetCallsign()
        { }

        /// <summary>
        /// Handles the changing event, which fires before the text is committed.
        /// </summary>
        private void GACallSignTextBlock_TextChanging(object sender, TextChangedEventArgs e)
        { }

        private void numericalIDTextBlock_TextChanging(object sender, TextChangedEventArgs e)
        { }

        private void updateCallSign(object sender, EventArgs e)
        { }
    }
}
