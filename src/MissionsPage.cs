using System;

using Alvatec.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using InfiniteFlight;
using InfiniteFlight.Common;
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
            
			largeFont = UI.FontSize.Scale( 32 );
			smallFont = UI.FontSize.Scale( 22 );

			// Larger(-20, -20, 0, 0) shrinks the screen rectangle so the list box sits 20 pixels
			// in from its edges.
			itemsListbox = new ListBox(DeviceSettings.ScreenRectangle.Larger(-20, -20, 0, 0));
			itemsListbox.EmptyText = Localize( "Failed to load missions." );

			descriptionTextBlock = new TextBlock()
			{ 
                Bounds = new Rectangle(700, 240, 270, 300),
				FontSize = UI.FontSize.Scale( 16 ),
                Text = Localize(missionType == MissionType.Tutorial ? "PackageTutorialsHelp" :
                                missionType == MissionType.Normal ? "PackageMissionsHelp" : "PackageChallengesHelp"),
                TextColor = new Color(180, 180, 200, 200),
                Background = new SolidColorPresenter()
                {
                    Color = new Color(60, 60, 120, 150)
				}
			};
			
			// Wired to Tapped, not SelectedIndexChanged, so tapping the row already selected still
			// updates the description.
			itemsListbox.Tapped += itemsListbox_SelectedIndexChanged;
			itemsListbox.Touchable = true;
			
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

        void FlyMission(InfiniteFlightScript script)
        {
        }

        void RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
        }
	}
}
