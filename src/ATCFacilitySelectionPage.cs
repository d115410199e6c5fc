/*
 * Lets the user pick an airport and one of its four controller facilities, then join a live ATC
 * session as that controller. On navigation, the scenery's airport definitions are loaded once
 * into a static list, sorted by distance from the situation's start and shown, with the first
 * selected. The active facilities are then refreshed from the cloud service, after which the
 * selected airport's facility states are worked out. Choosing another airport repeats that state
 * update, and each check box click revalidates the boxes and the Take position button.
 * TakePosition replaces the ATC manager and opens the controller screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.UI;
using System.Linq;


namespace Alvatec.InfiniteRunway
{
	public class ATCFacilitySelectionPage : PageBase
    {
        Texture2D _controlledAirportTexture;
        Texture2D _uncontrolledAirportTexture;

        CheckBox towerCheckBox;
        CheckBox groundCheckBox;
        ListBox airportList;

        int largeFont;
        int smallFont;

        Scenery scenery;

        TextBlock towerStateTextBlock;
        TextBlock groundStateTextBlock;
        CheckBox departureCheckBox;
        CheckBox approachCheckBox;
        TextBlock approachStateTextBlock;
        TextBlock departureStateTextBlock;
        ControlsListBox atcFacilitiesListBox;

        Situation situation;
        public Situation Situation { set { situation = value; } }

        /// <summary>
        /// The airports of the scenery pack that comes with the program, read once.
        /// </summary>
        static List<AirportDefinition> airports;
        /// <summary>
        /// Both maps hold the same four facility types. The constructor walks checkBoxes' keys to
        /// lay out one row per type and looks up the state text by the same key.
        /// </summary>
        Dictionary<FacilityType, CheckBox> checkBoxes;
        Dictionary<FacilityType, TextBlock> stateTextBlocks;
        /// <summary>
        /// Empty until UpdateFacilityList runs. ValidateFacilities treats a type with no entry as
        /// not occupied, so every box is enabled before the first refresh.
        /// </summary>
        Dictionary<FacilityType, FacilityState> states = new Dictionary<FacilityType, FacilityState>();
        Button takePositionButton;
        /// <summary>
        /// The live role of each facility type, as the pilots see it on their radios.
        /// </summary>
        static readonly ATCEntityType[] roles = { ATCEntityType.GND, ATCEntityType.TWR, ATCEntityType.APP, ATCEntityType.APP, ATCEntityType.CTR };

        /// <summary>
        /// The airports nearest the situation's start first; a facility of the chosen airport, free,
        /// is taken with Take position: the controller joins the live session chosen in that role.
        /// </summary>
        public ATCFacilitySelectionPage(Situation situation)
        {
            this.situation = situation;
            airportList = new ListBox { ItemHeight = 40 };
            airportList.RenderingItem += airportList_RenderingItem;
            airportList.SelectedIndexChanged += airportList_SelectedIndexChanged;
            towerCheckBox = new CheckBox { Text = Strings.Get("Tower") };
            groundCheckBox = new CheckBox { Text = Strings.Get("Ground") };
            departureCheckBox = new CheckBox { Text = Strings.Get("Departure") };
            approachCheckBox = new CheckBox { Text = Strings.Get("Approach") };
            towerStateTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            groundStateTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            departureStateTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            approachStateTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center };
            checkBoxes = new Dictionary<FacilityType, CheckBox> { { FacilityType.Tower, towerCheckBox }, { FacilityType.Ground, groundCheckBox }, { FacilityType.Departure, departureCheckBox }, { FacilityType.Approach, approachCheckBox } };
            stateTextBlocks = new Dictionary<FacilityType, TextBlock> { { FacilityType.Tower, towerStateTextBlock }, { FacilityType.Ground, groundStateTextBlock }, { FacilityType.Departure, departureStateTextBlock }, { FacilityType.Approach, approachStateTextBlock } };
            var facilityGrid = new Grid();
            // Two equal columns: the check box on the left and its state text on the right.
            facilityGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            foreach (FacilityType type in checkBoxes.Keys)
            {
                // One fixed 70-pixel row per facility type; after the Add, Count - 1 is the new
                // row's index.
                facilityGrid.RowDefinitions.Add(new RowDefinition(70f, 0f));
                facilityGrid.AddChild(0, facilityGrid.RowDefinitions.Count - 1, checkBoxes[type]);
                facilityGrid.AddChild(1, facilityGrid.RowDefinitions.Count - 1, stateTextBlocks[type]);
                checkBoxes[type].Margin = new Margin(10, 10);
                // Any click re-runs the check, which also unchecks a box that has become disabled.
                checkBoxes[type].ButtonClicked += (sender, e) => ValidateFacilities();
            }
            takePositionButton = new Button(Strings.TakePosition, true) { Margin = new Margin(40, 20) };
            takePositionButton.ButtonClicked += (sender, e) => TakePosition();
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(40, 20) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.5f), new ColumnDefinition(0f, 0.5f) });
            // The star row gives the remaining height to the airport list and the facility grid;
            // the fixed 100-pixel row holds Back and Take position.
            mainGrid.RowDefinitions.AddRange(new[] { new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(100f, 0f) });
            mainGrid.AddChild(0, 0, airportList);
            mainGrid.AddChild(1, 0, facilityGrid);
            mainGrid.AddChild(0, 1, backButton);
            mainGrid.AddChild(1, 1, takePositionButton);
        }

        void SelectDefaultAirport(IEnumerable<AirportDefinition> sortedAirports)
        {
            // Index 0 is the nearest airport after sorting; -1 leaves nothing selected when there
            // are no airports.
            airportList.SelectedIndex = sortedAirports.Any() ? 0 : -1;
        }

        public override void OnNavigatedTo() 
        {
            base.OnNavigatedTo();
            // airports is static, so the scenery database is read and initialized only on the
            // first navigation of any instance. Later visits reuse the list and leave this
            // instance's scenery field unset.
            if (airports == null)
            {
                // Uses the first scenery in the database.
                scenery = Scenery.LoadDatabase()[0];
                scenery.Initialize();
                airports = new AirportManager(scenery).Airports.Select(a => a.Definition).ToList();
            }
            // Orders airports by the squared difference in degrees of latitude plus longitude; a
            // square root would not change the order, so none is taken. For a start at 10, 20, an
            // airport at 11, 20 scores 1 and one at 10, 21.5 scores 2.25, so the first is listed
            // first.
            var sorted = airports.OrderBy(a => Math.Pow(a.Latitude - situation.StartLatitude, 2) + Math.Pow(a.Longitude - situation.StartLongitude, 2)).ToList();
            airportList.Items.Clear();
            airportList.Items.AddRange(sorted);
            SelectDefaultAirport(sorted);
            // ContinueWith runs once the refresh ends, whether it succeeded or failed. It reads
            // the selection at that moment, so a selection changed meanwhile is the one updated.
            InfiniteFlightCloudService.RefreshActiveATCFacilities().ContinueWith(t => UpdateFacilityList(airportList.SelectedItem as AirportDefinition));
        }
        
        /// <summary>
        /// An occupied facility cannot be taken; a position needs a facility checked.
        /// </summary>
        void ValidateFacilities()
        {
            foreach (var checkBox in checkBoxes)
            {
                FacilityState state;
                // A box is enabled unless its type has a known Occupied state.
                checkBox.Value.IsEnabled = !states.TryGetValue(checkBox.Key, out state) || state != FacilityState.Occupied;
                // Unchecks a disabled box so that an occupied facility can't stay chosen.
                checkBox.Value.Checked &= checkBox.Value.IsEnabled;
            }
            // The button is enabled only while at least one box is checked.
            takePositionButton.IsEnabled = checkBoxes.Values.Any(c => c.Checked);
        }

        /// <summary>
        /// Joins the session's world as the controller of the first facility checked, on a
        /// frequency of its own, and goes back to the job board under the controller's screen.
        /// </summary>
        void TakePosition()
        {
            var airport = airportList.SelectedItem as AirportDefinition;
            // Nothing happens without a selected airport and a checked facility.
            if (airport == null || !checkBoxes.Values.Any(c => c.Checked))
                return;
            // Only one facility is taken, the first checked one found in checkBoxes, even when
            // several are checked.
            FacilityType type = checkBoxes.First(c => c.Value.Checked).Key;
            // The existing manager is destroyed before its replacement is made, so only the new
            // one remains in ATCManager.Instance.
            if (ATCManager.Instance != null)
                ATCManager.Instance.Destroy();
            ATCManager.Instance = new ATCManager();
            // Role is read from roles by the facility type's integer value, so that array must
            // follow FacilityType's order. The call sign joins the airport's ICAO code and the
            // localized type name, for example ABCD, a space, then the Tower text. Each connection
            // gets a new frequency id.
            ATCManager.Instance.Connect(new WorldEntity
            {
                CallSign = airport.ICAO + " " + Strings.Get(type.ToString()),
                Role = roles[(int)type],
                Facility = type,
                FrequencyID = Guid.NewGuid(),
                Airport = airport.ICAO,
                Latitude = airport.Latitude,
                Longitude = airport.Longitude,
            });
            NetworkedSession.Instance = new GameMultiplayerMenu();
            // The controller page is initialized before ShowJobBoard receives it.
            var controller = new AirTrafficControllerPage();
            controller.Initialize();
            ATCPage.ShowJobBoard(controller);
        }

        void SetSituation(ATCFacilitySituation[] facilities)
        {
        }

        private void runwayList_RenderingItem(ListBox list, RenderingContext context,
			object item, Rectangle itemBounds, Color foreground)
		{
		}

		private void airportList_RenderingItem(ListBox list, RenderingContext context,
			object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
			var airport = (AirportDefinition)item;
			// Inflate with -8 trims 8 pixels from each side, which pads the text on the left and
			// right.
			itemBounds.Inflate(-8, 0);
			// Draws the ICAO code, two spaces and the full name, with an ellipsis where the row is
			// too narrow.
			context.DrawString(list.Font, list.FontSize, airport.ICAO + "  " + airport.FullName, itemBounds, HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
		}

		private void airportList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A null selection, as after the list is cleared, makes UpdateFacilityList return at
			// once.
			UpdateFacilityList(airportList.SelectedItem as AirportDefinition);
		}

		private void UpdateFacilityList(AirportDefinition airport)
		{
			if (airport == null)
				return;
			foreach (FacilityType type in checkBoxes.Keys)
			{
				// A type is Occupied when any active facility has that type and an airport whose
				// ICAO matches the selected one. Entries without an airport never match.
				states[type] = InfiniteFlightCloudService.ActiveATCFacilities.Any(f => f.Type == type && f.Airport != null && f.Airport.ICAO == airport.ICAO) ? FacilityState.Occupied : FacilityState.Available;
				// The state name, Occupied or Available, is used as the localization key for the
				// shown text.
				stateTextBlocks[type].Text = Strings.Get(states[type].ToString());
			}
			// Revalidates so the new states enable, disable or uncheck the boxes.
			ValidateFacilities();
		}
    }
}
