using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI.Controls;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Localization;


namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Lets the user choose an airport and turn its tower, ground, departure and approach
	/// facilities on or off.
	/// </summary>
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
        /// <summary>
        /// The setter only stores the reference, so later changes to the Situation object are seen
        /// here.
        /// </summary>
        public Situation Situation { set { situation = value; } }

        public ATCFacilitySelectionPage(Situation situation)
        { }

        /// <summary>
        /// Expects the airports already sorted; it does not sort them itself.
        /// </summary>
        void SelectDefaultAirport(IEnumerable<AirportDefinition> sortedAirports)
        { }

        public override void OnNavigatedTo() 
        { }
        
        void ValidateFacilities()
        {
        }

        void SetSituation(ATCFacilitySituation[] facilities)
        {
        }

        private void runwayList_RenderingItem(ListBox list, RenderingContext context,
			object item, Rectangle itemBounds, Color foreground)
		{
		}

		/// <summary>
		/// The two renderers differ: this one receives the row index and the runway renderer does
		/// not.
		/// </summary>
		private void airportList_RenderingItem(ListBox list, RenderingContext context,
			object item, Rectangle itemBounds, Color foreground, int rowIndex)
		{
		}

		private void airportList_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Rebuilds the facility list for the airport that was chosen.
		/// </summary>
		private void UpdateFacilityList(AirportDefinition airport)
		{
		}
    }
}
