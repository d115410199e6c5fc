/*
 * A row of flight data slots, one a column, whose chosen types persist between flights. The
 * constructor loads the settings from a protocol buffers file in the app data folder. It falls
 * back to six default slots when the file is missing or holds none, then builds one slot for each
 * saved type. When a slot picks another type, its entry is updated and the whole settings file is
 * written again.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    public class FlightInfoControl : Grid
    {
		private const string SettingsFilename = "FlightInfoControlSettings.pbf";

		private List<FlightDataTextBlock> flightDataSlots;

        bool loading = false;

        #region Settings

        [ProtoContract]
        public class FlightInfoSettings
        {
			/// <summary>
			/// Field number 1 in the stored file; renumbering it would leave saved files unreadable
			/// as slots.
			/// </summary>
			[ProtoMember(1)]
			public FlightDataType[] Slots { get; set; }

			public FlightInfoSettings()
			{

			}

			/// <summary>
			/// The slots a first flight shows.
			/// </summary>
			public void Initialize()
			{
				// Six slots: airspeed, altitude, vertical speed, heading, height above ground and
				// ground speed.
				Slots = new[] { FlightDataType.Airspeed, FlightDataType.Altitude, FlightDataType.VerticalSpeed,
					FlightDataType.Heading, FlightDataType.AltitudeAGL, FlightDataType.GroundSpeed };
			}
		}

		public FlightInfoSettings Settings { get; set; }

		static string SettingsPath
		{
			get { return Path.Combine(FileSystem.AppDataRoot, SettingsFilename); }
		}

		void SaveSettings()
		{
			using (var stream = File.Create(SettingsPath))
				Serializer.Serialize(stream, Settings);
		}

		void LoadSettings()
		{
			// While loading, slot changes are not saved back.
			loading = true;
			if (File.Exists(SettingsPath))
				using (var stream = File.OpenRead(SettingsPath))
					Settings = Serializer.Deserialize<FlightInfoSettings>(stream);
			// A missing file, a file without slots or one with an empty list all give the default
			// six.
			if (Settings == null || Settings.Slots == null || Settings.Slots.Length == 0)
			{
				Settings = new FlightInfoSettings();
				Settings.Initialize();
			}
			loading = false;
		}

		#endregion
        
        /// <summary>
        /// One slot a column, each showing the data kept for it in the settings.
        /// </summary>
        public FlightInfoControl()
		{
			flightDataSlots = new List<FlightDataTextBlock>();
			LoadSettings();
			RowDefinitions.Add(new RowDefinition(0f, 1f));
			for (int index = 0; index < Settings.Slots.Length; index++)
			{
				ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
				var slot = new FlightDataTextBlock { DataType = Settings.Slots[index], Margin = new Margin(2, 2) };
				slot.DataTypeChanged += slot_DataTypeChanged;
				flightDataSlots.Add(slot);
				AddChild(index, 0, slot);
			}
		}

		private void slot_DataTypeChanged(object sender, EventArgs e)
		{
			if (loading)
				return;
			var slot = (FlightDataTextBlock)sender;
			// The slot's position in the list is its index in the saved array, so the two must
			// stay the same length and order.
			Settings.Slots[flightDataSlots.IndexOf(slot)] = slot.DataType;
			SaveSettings();
		}
	}
}
