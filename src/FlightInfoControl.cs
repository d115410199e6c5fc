using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using ProtoBuf;

namespace Alvatec.InfiniteRunway
{
    public class FlightInfoControl : Grid
    {
		/// <summary>
		/// File holding the protobuf-serialised FlightInfoSettings.
		/// </summary>
		private const string ATCSettingsFilename = "FlightInfoControlSettings.pbf";

		private List<FlightDataTextBlock> flightDataSlots;

        /// <summary>
        /// Set while settings are being loaded, so slot changes made during loading can be told
        /// apart from user choices.
        /// </summary>
        bool loading = false;

        #region Settings

        [ProtoContract]
        public class FlightInfoSettings
        {
			/// <summary>
			/// Field number 1 is part of the saved file format; renumbering it makes previously
			/// saved slots unreadable.
			/// </summary>
			[ProtoMember(1)]
			public FlightDataType[] Slots { get; set; }

			public FlightInfoSettings()
			{

			}

			public void Initialize()
			{
			}
		}

		public FlightInfoSettings Settings { get; set; }

		void SaveSettings()
		{
		}

		void LoadSettings()
		{
		}

		#endregion
        
        public FlightInfoControl()
		{
		}

		/// <summary>
		/// A slot's data type changed; settings can be saved from here.
		/// </summary>
		private void slot_DataTypeChanged(object sender, EventArgs e)
		{
		}
	}
}
