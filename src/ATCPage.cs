using System;
using System.Collections.Generic;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Air traffic control page: connection, message log, network statistics and the list of nearby
    /// aircraft.
    /// </summary>
    public class ATCPage : HUDPageBase
    {
        private TextBlock logTextBlock;
        private MessageEntriesListBox entriesListBox;
        private ListBox logListBox;
        private List<MessageBase> messageLog;
        private TextBlock networkStatisticsTextBlock;
        private ListBox aircraftList;
        /// <summary>
        /// Time since the aircraft list was last refreshed, so it is rebuilt at intervals rather
        /// than every frame.
        /// </summary>
        private float aircraftListUpdateTime;
        private Button followAircraftButton;
        private Button freeCamButton;
        private TextBlock statsTextBlock;

        public ATCPage()
        {
        }

        /// <summary>
        /// Tells of air traffic control on the live servers before the job board is opened.
        /// </summary>
        public static void ShowPromotion()
        {
            MessageBox.Show(Strings.ATCPromotionMessage, Strings.ATCPromotionTitle, MessageBoxButton.OK, null);
        }

        /// <summary>
        /// Starts the connection; the World_ handlers report the result and the traffic that
        /// follows.
        /// </summary>
        private void Connect()
        {
        }

        private void World_ServerStatisticsReceived(object sender, ServerStatisticsReceivedEventArgs e)
        {
        }

        private void World_EntityInfoUpdateListReceived(object sender, EntityInfoUpdateListEventArgs e)
        {
        }

		private void ATCManager_AircraftAdded(object sender, EventArgs e)
		{
		}

		private void ATCManager_AircraftRemoved(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Entities the server reports as disconnected are taken off the aircraft list here.
		/// </summary>
		private void World_DisconnectedEntitiesListReceived(object sender, DisconnectedEntitiesListEventArgs e)
		{
		}

		private void World_TextMessageReceived(object sender, TextMessageReceivedEventArgs e)
        {
        }

		private void World_WelcomePacketReceived(object sender, WelcomePacketReceivedEventArgs e)
        {
        }

		public override void NavigatedTo()
		{
		}
		
		public override void Update(float p)
		{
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

		/// <summary>
		/// Dispose should detach the World and ATCManager handlers so a disposed page receives no
		/// more events.
		/// </summary>
		public override void Dispose()
		{
		}

		private void World_MessageSent(object sender, ATCMessageReceivedEventArgs e)
		{
		}

		private void World_MessageReceived(object sender, ATCMessageReceivedEventArgs e)
		{
		}

		/// <summary>
		/// format and parameters follow string.Format rules.
		/// </summary>
		private void Log(string format, params object[] parameters)
        {
        }
        
        /// <summary>
        /// Adds a message to messageLog and the visible log.
        /// </summary>
        public void LogMessage(MessageBase msg)
        {
        }
    }
}
