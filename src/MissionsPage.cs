using System;

using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using InfiniteFlight;
using ModernHttpClient;
using InfiniteFlight.DataTypes;
using System.Runtime.Serialization.Json;
using Microsoft.WindowsAzure.MobileServices;
using System.Net.Http;
using Microsoft.Xna.Framework.Input;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
	public class MissionsPage : PageBase
    {
        ListBox itemsListbox;

        MissionType missionType;
		
		TextBlock descriptionTextBlock;
		int largeFont;
		int smallFont;

		public MissionsPage(MissionType type, Guid aircraftID)
		{
			missionType = type;
            
			largeFont = (int)UiDevice.Instance.GetPixels( 32 );
			smallFont = (int)UiDevice.Instance.GetPixels( 22 );

			// The margin sets the list box 20 pixels in from the screen's edges.
			itemsListbox = new ListBox { Margin = new Margin(20, 20) };
			itemsListbox.EmptyText = Localize( "Failed to load missions." );

			descriptionTextBlock = new TextBlock()
			{ 
                Bounds = new Rectangle(700, 240, 270, 300),
				FontSize = UiDevice.Instance.GetPixels( 16 ),
                Text = Localize(missionType == MissionType.FlightLesson ? "PackageTutorialsHelp" :
                                missionType == MissionType.Mission ? "PackageMissionsHelp" : "PackageChallengesHelp"),
                Foreground = new Color(180, 180, 200, 200),
                ShowBackground = true,
                BackgroundColor = new Color(60, 60, 120, 150)
			};
			
			// Wired to Tapped, not SelectedIndexChanged, so tapping the row already selected still
			// updates the description.
			itemsListbox.Tapped += itemsListbox_SelectedIndexChanged;
			
			itemsListbox.RenderingItem += RenderingItem;
		}

        public MissionsPage()
        {
        }

        void CreatePage()
		{
		}
		
		/// <summary>
		/// Only Mission items change the description; other items leave it as it was.
		/// </summary>
		void itemsListbox_SelectedIndexChanged (object sender, EventArgs e)
		{
			var item = itemsListbox.SelectedItem;

			if (item is Mission)
			{
				var mission = (Mission)item;
				
				descriptionTextBlock.Text = mission.Description;
			}
		}

#if SCRIPTS
        void FlyMission(InfiniteFlightScript script)
        {
        }
#endif

        void RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }
	}
}
