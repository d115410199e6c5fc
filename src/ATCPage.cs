/*
 * A page for composing air traffic control radio calls step by step, with a log of the calls sent
 * and heard. On its first NavigatedTo the page connects to the ATC manager. It subscribes to the
 * manager's events, copies the existing log into the list and shows the first stage. Each stage
 * fills entries, and the list box mirrors entries line for line. A pick, by tap or by one of ten
 * entry keys, goes through Pick, which fills the draft and calls Show for the next stage. The
 * stages run addressee, frequency, message, runway (only for runway messages), then send or
 * cancel, and back to the addressee. Update refreshes the network line once a second. At that
 * point it also rebuilds the two stages whose entries follow live traffic.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    public class ATCPage : HUDPageBase
    {
        private TextBlock logTextBlock;
        private MessageEntriesListBox entriesListBox;
        private ListBox logListBox;
        /// <summary>
        /// Every message that reaches the log is kept here in arrival order; entries are only ever
        /// added.
        /// </summary>
        private List<MessageBase> messageLog;
        private TextBlock networkStatisticsTextBlock;
        private ListBox aircraftList;
        /// <summary>
        /// Seconds since the last refresh of the network line. The aircraft handlers set it to 1,
        /// so the next Update refreshes at once instead of waiting out the second.
        /// </summary>
        private float aircraftListUpdateTime;
        private Button followAircraftButton;
        private Button freeCamButton;
        private TextBlock statsTextBlock;
        /// <summary>
        /// Where the pilot is in making the message, the entries to pick from at this stage, and
        /// the message made so far.
        /// </summary>
        private ATCSelectionStage stage;
        /// <summary>
        /// Parallel to the list box's items: item i shows entries[i]. Entries hold strings, or
        /// Frequency objects at the frequency stage, so Pick casts by stage.
        /// </summary>
        private List<object> entries = new List<object>();
        /// <summary>
        /// Replaced by a fresh message whenever the addressee stage is shown, so a cancelled or
        /// sent call leaves nothing behind.
        /// </summary>
        private MessageBase draft;
        private bool takesRunway;
        private ATCManager manager;

        /// <summary>
        /// The messages a pilot sends; those marked with a runway take one as their option.
        /// </summary>
        static readonly string[] messages = { Strings.ATCRequestTaxi, Strings.ATCReadyForDeparture, Strings.ATCInboundForLanding, Strings.ATCGoingAround, Strings.ATCLeavingFrequency };
        /// <summary>
        /// Matched against the draft's text by string equality. The text is the entry string
        /// itself, so a shortcut whose name equals one of these also asks for a runway.
        /// </summary>
        static readonly string[] runwayMessages = { Strings.ATCReadyForDeparture, Strings.ATCInboundForLanding };

        public ATCPage()
        {
            // Shown only in the in-game play state.
            VisibleMode = PlayState.IGC;
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            // Rows: a 40-pixel stage line, the star row holding the entries at the left and the
            // log at the right, and a 30-pixel network line.
            RowDefinitions.AddRange(new[] { new RowDefinition(40f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(30f, 0f) });
            logTextBlock = new TextBlock { Font = UIResources.BoldFont, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(8, 0) };
            entriesListBox = new MessageEntriesListBox { ItemHeight = 36 };
            logListBox = new ListBox { ItemHeight = 30 };
            networkStatisticsTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(8, 0) };
            messageLog = new List<MessageBase>();
            AddChild(0, 0, 2, 1, logTextBlock);
            AddChild(0, 1, entriesListBox);
            AddChild(1, 1, logListBox);
            AddChild(0, 2, 2, 1, networkStatisticsTextBlock);
            // Show resets SelectedIndex to -1 after refilling, which also raises this event; the
            // guard keeps that reset from being taken as a pick.
            entriesListBox.SelectedIndexChanged += (sender, e) =>
            {
                if (entriesListBox.SelectedIndex >= 0)
                    Pick(entriesListBox.SelectedIndex);
            };
        }

        /// <summary>
        /// Tells of air traffic control on the live servers before the job board is opened.
        /// </summary>
        public static void ShowPromotion()
        {
            // The job board follows whatever the box returns, since its only button is OK.
            MessageBox.Show(Strings.ATCPromotionMessage, Strings.ATCPromotionTitle, MessageBoxButton.OK, result => ShowJobBoard());
        }

        /// <summary>
        /// The job board on a page of its own: the airports with the flights bound for them and
        /// their open facilities; a tapped airport opens the facility selection. A controller's screen lies over it,
        /// its view in place of the page's background.
        /// </summary>
        public static void ShowJobBoard(UIControl controller = null)
        {
            // With a controller screen the page's background is switched off, and the controller's
            // own view shows instead.
            var page = new PageBase { ShowBackground = controller == null };
            var backButton = new Button(Strings.Back, false) { Width = 140, Height = 50, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top, Margin = new Margin(10, 10) };
            // Back always starts over at the intro page rather than returning to whatever came
            // before.
            backButton.ButtonClicked += (sender, e) => PageManager.ResetPage(new IntroPage());
            page.mainGrid.AddChild(new ATCJobBoardControl());
            page.mainGrid.AddChild(backButton);
            // Added last, so it lies over the board and the back button.
            if (controller != null)
                page.mainGrid.AddChild(controller);
            PageManager.SetNextPage(page);
        }

        private void Connect()
        {
            manager = ATCManager.Instance;
            // Without a manager the page stays unconnected; manager stays null, so the next
            // NavigatedTo tries again.
            if (manager == null)
                return;
            manager.MessageReceived += World_MessageReceived;
            manager.MessageSent += World_MessageSent;
            manager.AircraftAdded += ATCManager_AircraftAdded;
            manager.AircraftRemoved += ATCManager_AircraftRemoved;
            // Calls logged before the page existed show first, in their order; later ones arrive
            // through the two message events.
            foreach (MessageBase message in manager.MessageManager.Log)
                LogMessage(message);
            Show(ATCSelectionStage.Airplane);
        }

        /// <summary>
        /// Lists the entries of the stage, numbered as the entry keys pick them: the addressee (all
        /// stations, the controllers and the aircraft around), the frequency (unicom and the
        /// controllers' ones), the message (the shortcuts first), its runway, then send or cancel.
        /// </summary>
        private void Show(ATCSelectionStage next)
        {
            stage = next;
            if (stage == ATCSelectionStage.Airplane)
                draft = new MessageBase();
            // A new list rather than a cleared one, built before the list box is refilled.
            entries = new List<object>();
            switch (stage)
            {
                case ATCSelectionStage.Airplane:
                    // All Stations is always entry 0, which Pick reads as no addressee.
                    entries.Add(Strings.ATCAllStations);
                    // Facilities first, then aircraft, both by name; Pick stores the picked name
                    // as the addressee string.
                    entries.AddRange(manager.ActiveFacilities.Select(f => f.Name));
                    entries.AddRange(manager.Airplanes.Select(a => a.Name));
                    break;
                case ATCSelectionStage.Frequency:
                    // Unicom is a made-up frequency with an empty ID; it lists as "Unicom 122.800"
                    // through the three-decimal format below.
                    entries.Add(new Frequency { ID = Guid.Empty, Name = Strings.ATCUnicom, Value = 122.8 });
                    entries.AddRange(manager.ActiveFacilities);
                    break;
                case ATCSelectionStage.Message:
                    entries.AddRange(manager.MessageShortcutManager.Shortcuts.Select(m => m.Name));
                    // The Contains test looks at the entries already added, shortcuts included, so
                    // a fixed message named like a shortcut appears once, in the shortcut's place.
                    entries.AddRange(messages.Where(m => !entries.Contains(m)));
                    break;
                case ATCSelectionStage.Options:
                    var core = InfiniteRunwayCore.Instance;
                    // The runway list comes from the nearest airport to the user's aircraft;
                    // without a core, an aircraft or an airport, there are no runways.
                    var airport = core == null || core.Aircraft == null ? null : core.Aircraft.State.NearestAirport;
                    if (airport != null)
                        entries.AddRange(airport.Definition.Runway.Select(r => r.Name));
                    // With no runway to offer, the stage is skipped straight to Send; the return
                    // stops this call from overwriting what the nested Show has set.
                    if (entries.Count == 0)
                    {
                        Show(ATCSelectionStage.Send);
                        return;
                    }
                    break;
                case ATCSelectionStage.Send:
                    entries.Add(Strings.ATCSend);
                    entries.Add(Strings.ATCCancel);
                    break;
            }
            // The heading text comes from a string key built from the stage's name, for example
            // "ATCStageMessage". Once the draft has text, it is added after a colon.
            logTextBlock.Text = Strings.Get("ATCStage" + stage) + (draft.Text == null ? "" : ": " + draft.Text);
            entriesListBox.Items.Clear();
            for (int i = 0; i < entries.Count; i++)
                entriesListBox.Items.Add(string.Format("{0}. {1}", (i + 1) % 10, entries[i] is Frequency ? string.Format("{0} {1:0.000}", ((Frequency)entries[i]).Name, ((Frequency)entries[i]).Value) : entries[i]));
            entriesListBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Takes the entry at index for the stage and goes on to the next; Send sends the message on
        /// its frequency, which the radio is tuned to.
        /// </summary>
        private void Pick(int index)
        {
            // Keys for a number past the end of the list are ignored, as is any pick before the
            // page is connected.
            if (manager == null || index >= entries.Count)
                return;
            object entry = entries[index];
            switch (stage)
            {
                case ATCSelectionStage.Airplane:
                    // Entry 0 (All Stations) leaves To null, which the log shows without an
                    // addressee.
                    draft.To = index == 0 ? null : (string)entry;
                    Show(ATCSelectionStage.Frequency);
                    break;
                case ATCSelectionStage.Frequency:
                    draft.FrequencyID = ((Frequency)entry).ID;
                    // The radio is tuned as soon as the frequency is picked, before the message is
                    // chosen or sent.
                    manager.Tune(((Frequency)entry).ID);
                    Show(ATCSelectionStage.Message);
                    break;
                case ATCSelectionStage.Message:
                    draft.Text = (string)entry;
                    takesRunway = runwayMessages.Contains(draft.Text);
                    Show(takesRunway ? ATCSelectionStage.Options : ATCSelectionStage.Send);
                    break;
                case ATCSelectionStage.Options:
                    // The runway is merged into the message text, so the sent text and the stage
                    // line both carry it.
                    draft.Text = string.Format(Strings.ATCRunwayOption, draft.Text, entry);
                    Show(ATCSelectionStage.Send);
                    break;
                case ATCSelectionStage.Send:
                    // Entry 0 is Send, entry 1 Cancel; both start a new call at the addressee
                    // stage.
                    if (index == 0)
                        manager.SendMessage(draft);
                    Show(ATCSelectionStage.Airplane);
                    break;
            }
        }

        private void World_ServerStatisticsReceived(object sender, ServerStatisticsReceivedEventArgs e)
        {
        }

        private void World_EntityInfoUpdateListReceived(object sender, EntityInfoUpdateListEventArgs e)
        {
        }

		private void ATCManager_AircraftAdded(object sender, EventArgs e)
		{
			// At 1, the next Update passes its one-second threshold straight away and lists the
			// new traffic.
			aircraftListUpdateTime = 1;
		}

		private void ATCManager_AircraftRemoved(object sender, EventArgs e)
		{
			aircraftListUpdateTime = 1;
		}

		private void World_DisconnectedEntitiesListReceived(object sender, DisconnectedEntitiesListEventArgs e)
		{
		}

		private void World_TextMessageReceived(object sender, TextMessageReceivedEventArgs e)
        {
        }

		private void World_WelcomePacketReceived(object sender, WelcomePacketReceivedEventArgs e)
        {
        }

		/// <summary>
		/// Connect runs only while no manager is held, so a return to the page does not subscribe a
		/// second time.
		/// </summary>
		public override void NavigatedTo()
		{
            base.NavigatedTo();
            if (manager == null)
                Connect();
            var commands = InputService.Instance == null ? null : InputService.Instance.CommandsManager;
            if (commands == null)
                return;
            var keys = new[] { commands.ATCEntry1Command, commands.ATCEntry2Command, commands.ATCEntry3Command, commands.ATCEntry4Command, commands.ATCEntry5Command,
                               commands.ATCEntry6Command, commands.ATCEntry7Command, commands.ATCEntry8Command, commands.ATCEntry9Command, commands.ATCEntry10Command };
            // The ten entry keys are bound to this page on every NavigatedTo, replacing whatever
            // Executing they held.
            for (int i = 0; i < keys.Length; i++)
            {
                // Each lambda keeps its own copy of the loop index. Without the copy, every key
                // would see the loop's final value of 10 and pick nothing. Keys act only while the
                // page is visible.
                int index = i;
                keys[i].Executing = p => { if (IsVisible) Pick(index); };
            }
		}
		
		/// <summary>
		/// The window is drawn over the flight on a panel of its own.
		/// </summary>
		public override void Render(RenderingContext context)
		{
			// Drawn under the children, so the page sits on an opaque panel over the flight.
			context.DrawRectangle(Bounds, UIResources.BackgroundColor2);
			base.Render(context);
		}

		public override void Update(float p)
		{
            base.Update(p);
            // Time adds up even while unconnected, but nothing refreshes until a manager exists.
            aircraftListUpdateTime += p;
            if (manager == null || aircraftListUpdateTime < 1)
                return;
            aircraftListUpdateTime = 0;
            // Ping, number of aircraft and number of open facilities.
            networkStatisticsTextBlock.Text = string.Format(Strings.ATCNetworkStatistics, manager.NetworkStatus.Ping, manager.Airplanes.Count, manager.ActiveFacilities.Length);
            // Only the addressee and frequency lists follow live traffic. Rebuilding them also
            // clears any selection. Later stages are left alone so the call in progress keeps its
            // choices.
            if (stage == ATCSelectionStage.Airplane || stage == ATCSelectionStage.Frequency)
                Show(stage);
		}

        private void World_Disconnected(object sender, DisconnectionEventArgs e)
        {
        }

		private void World_ConnectionFailed(object sender, EventArgs e)
        {
        }

		private void World_ConnectionEstablished(object sender, EventArgs e)
        {
        }

		public override void Dispose()
		{
			// Unsubscribes from the manager so it no longer calls into a disposed page; clearing
			// manager also makes Pick ignore input.
			if (manager != null)
			{
				manager.MessageReceived -= World_MessageReceived;
				manager.MessageSent -= World_MessageSent;
				manager.AircraftAdded -= ATCManager_AircraftAdded;
				manager.AircraftRemoved -= ATCManager_AircraftRemoved;
				manager = null;
			}
			base.Dispose();
		}

		private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
		{
			LogMessage(e.Message);
		}

		private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
		{
			LogMessage(e.Message);
		}

		private void Log(string format, params object[] parameters)
        {
            logListBox.Items.Add(string.Format(format, parameters));
            // Keeps the newest line in view.
            logListBox.ScrollIntoView(logListBox.Items.Count - 1);
        }
        
        public void LogMessage(MessageBase msg)
        {
            messageLog.Add(msg);
            // Without an addressee, the format skips argument 1: for example "N123: text" against
            // "N123 > Tower: text".
            Log(msg.To == null ? "{0}: {2}" : "{0} > {1}: {2}", msg.CallSign, msg.To, msg.Text);
        }
    }
}
