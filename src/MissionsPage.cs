/*
 * Lists the missions of one type, optionally only those for one aircraft, and flies the chosen
 * one. The constructor filters the aircraft's missions and sorts them by name into the list.
 * CreatePage places the list, a description box with the type's help text, Fly and Back. A tap
 * shows the mission's description. Fly builds the mission's script from its type name and starts a
 * single-player flight when the mission's aircraft is owned; otherwise it puts a message in the
 * description box.
 */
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
using System.Linq;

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
			// The type also picks the help text shown before any mission is tapped.
			missionType = type;
            
			largeFont = (int)UiDevice.Instance.GetPixels( 32 );
			smallFont = (int)UiDevice.Instance.GetPixels( 22 );

			// The margin sets the list box 20 pixels in from the screen's edges.
			itemsListbox = new ListBox { Margin = new Margin(20, 20) };
			// Shown by the list box when no mission matches.
			itemsListbox.EmptyText = Localize( "Failed to load missions." );

			// These bounds are only carried into CreatePage, which turns them into a margin and a
			// size: a 270 × 300 box with its top-left corner at 700, 240.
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
			
			itemsListbox.Tapped += itemsListbox_Tapped;
			
			itemsListbox.RenderingItem += RenderingItem;
			// Guid.Empty means no aircraft filter.
			itemsListbox.Populate(((UIAircraft)DI.Aircraft).missions.Where(m => m.Type == missionType && (aircraftID == Guid.Empty || m.AircraftID == aircraftID)).OrderBy(m => m.Name));

			CreatePage();
		}

        public MissionsPage()
            : this(MissionType.Mission, Guid.Empty)
        {
        }

        /// <summary>
        /// The list at the left, the description at the right, Fly under it and Back at the bottom.
        /// </summary>
        void CreatePage()
		{
			var bounds = descriptionTextBlock.Bounds;
			descriptionTextBlock.Margin = new Margin(bounds.X, bounds.Y, 0, 0);
			descriptionTextBlock.Width = bounds.Width;
			descriptionTextBlock.Height = bounds.Height;
			descriptionTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
			descriptionTextBlock.VerticalAlignment = VerticalAlignment.Top;
			// The right margin leaves room for the description and Fly; the bottom margin leaves
			// room for Back.
			itemsListbox.Margin = new Margin(20, 20, 340, 120);
			// Fly sits 20 pixels below the description box and is as wide as it.
			var flyButton = new Button(Localize("Fly"), true) { Margin = new Margin(bounds.X, bounds.Bottom + 20, 0, 0), Width = bounds.Width, Height = 75, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
			flyButton.ButtonClicked += delegate
			{
				var mission = itemsListbox.SelectedItem as Mission;
				if (mission != null)
					FlyMission(CreateScript(mission));
			};
			var backButton = new Button(Localize("Back"), false) { Width = 150, Height = 75, Margin = new Margin(20, 20), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
			backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
			mainGrid.AddChild(itemsListbox);
			mainGrid.AddChild(descriptionTextBlock);
			mainGrid.AddChild(flyButton);
			mainGrid.AddChild(backButton);
		}

		/// <summary>
		/// The mission's script, with the mission's attributes.
		/// </summary>
		static InfiniteFlightScript CreateScript(Mission mission)
		{
			// The mission's Script text is appended to this page's namespace, and a type of that
			// full name is created through its parameterless constructor.
			var script = (InfiniteFlightScript)Activator.CreateInstance(Type.GetType(typeof(MissionsPage).Namespace + "." + mission.Script));
			script.MissionID = mission.ID;
			script.MissionType = mission.Type;
			script.AircraftID = mission.AircraftID;
			return script;
		}
		
		void itemsListbox_Tapped (object sender, EventArgs e)
		{
			var item = itemsListbox.SelectedItem;

			if (item is Mission)
			{
				var mission = (Mission)item;
				
				descriptionTextBlock.Text = mission.Description;
			}
		}

        /// <summary>
        /// A solo flight in the mission's aircraft, when it is owned, that flies the script, from the situation set
        /// up last; the script puts it where the mission starts.
        /// </summary>
        void FlyMission(InfiniteFlightScript script)
        {
            var situation = Langulus.GetSituationForEdit();
            // The aircraft is looked up by the AircraftID in the script's attributes; FindIndex
            // gives -1 when no aircraft has it.
            situation.AircraftId = DynamicList.Aircraft.FindIndex(a => a.ID == (Guid)script.Attributes["AircraftID"]);
            // The mission's aircraft has to be owned, as for any flight.
            if (situation.AircraftId < 0 || !DynamicList.Aircraft[situation.AircraftId].IsPurchased)
            {
                descriptionTextBlock.Text = Localize("MissionAircraftNotOwned");
                return;
            }
            InfiniteRunwayGame.Script = script;
            PageManager.SetNextPage(new LoadingPage(PlayMode.SinglePlayer, situation));
        }

        void RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
            // Ten pixels of padding on each side.
            bounds.Inflate(-10, 0);
            context.DrawString(list.Font, list.FontSize, ((Mission)item).Name, bounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
        }
	}
}
