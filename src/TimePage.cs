using Alvatec.InfiniteRunway.Storage;
using InfiniteFlight.DataTypes;
using Microsoft.Xna.Framework;
using Alvatec.Framework;
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Page for choosing one of four fixed times of day.
	/// </summary>
	public class TimePage : PageBase
	{
		protected List<Button> buttons;
		Situation situation;
		public Situation Situation { set
			{
				situation = value;
			} }

		public TimePage ()
		{
			// Starts from the situation being edited; the Situation setter can replace it later.
			situation = Langulus.GetSituationForEdit();
			InitializeUI ();
		}

		private void InitializeUI()
		{
			var layout = new StackControl();
			titleText.Text = Localize ("Time");
			// Build Active Buttons

			buttons = new List<Button> ();
			// The first argument is the name; Text is the localized label shown, so names stay
			// stable across languages.
			CheckBox sunriseButton = new CheckBox ( "Sunrise" ) { Text = Localize ("Sunrise")};
			CheckBox noonButton = new CheckBox ( "Noon" ) { Text = Localize ("Noon") };
			CheckBox sunsetButton = new CheckBox ( "SunSet") { Text = Localize ("Sunset") };
			CheckBox nightButton = new CheckBox ( "Night" ) { Text = Localize ("Night") };
			// Two by two layout: sunrise and noon on the first row, sunset and night on the
			// second.
			sunriseButton.SetGrid (() => Grid.SetRow(sunriseButton, 0), () => Grid.SetColumn ( sunriseButton, 0));
			noonButton.SetGrid (() => Grid.SetRow ( noonButton, 0 ), () => Grid.SetColumn ( noonButton, 1 ));
			sunsetButton.SetGrid (() => Grid.SetRow ( sunsetButton, 1 ), () => Grid.SetColumn ( sunsetButton, 0 ));
			nightButton.SetGrid (() => Grid.SetRow ( nightButton, 1 ), () => Grid.SetColumn ( nightButton, 1 ));
			var settingsGrid = new Grid ();
			settingsGrid.Inflate();
			settingsGrid.AddChild(sunriseButton, noonButton, sunsetButton, nightButton);
			// List order differs from the grid order, with noon first; code indexing this list
			// depends on that.
			buttons.AddRange(new Button[] { noonButton, sunriseButton, sunsetButton, nightButton });
			settingsGrid.ColDefs = Grid.CreateGrid(2, 2);
			settingsGrid.RowDefs = Grid.CreateGrid(2, 2);
			// Each button passes itself so UpdateButtons knows which one was chosen.
			sunriseButton.Clicked += delegate
			{
				UpdateButtons(sunriseButton);
			};
			noonButton.Clicked += delegate
			{
				UpdateButtons(noonButton);
			};
			sunsetButton.Clicked += delegate
			{
				UpdateButtons(sunsetButton);
			};
			nightButton.Clicked += delegate
			{
				UpdateButtons(nightButton);
			};
			// Adds the empty layout, not settingsGrid, to the page content.
			content.AddChild(layout);
			Layout ();
		}

		void RenderText ( Button button, RenderingContext context, string p )
		{
		}

		void UpdateButtons ( Button b )
		{
		}

		public override void OnNavigatedTo ()
		{
		}
	}
}
